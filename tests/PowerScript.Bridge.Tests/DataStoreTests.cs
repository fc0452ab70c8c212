using DallaVo.Data;
using Npgsql;
using RalmeLia.Data.PostgreSql;
using Xunit;

namespace PowerScript.Bridge.Tests;

/// <summary>
/// A DataStore over a DataObject made from DataWindow syntax, as the server does for dynamic
/// DataWindows, used through the wrapper (DataStoreExtensions) on a small PostgreSQL table
/// (tests/start-db.sh).
/// </summary>
public class DataStoreTests
{
    private const string ConnectionString = "Host=127.0.0.1;Port=5432;Database=backend_test;Username=backend;Password=backend";

    private const string Syntax = """
        $PBExportHeader$d_bridge_fruit.srd
        release 12;
        datawindow(units=0 processing=0 )
        detail(height=92 )
        table(column=(type=long updatewhereclause=yes key=yes name=id dbname="bridge_fruit.id" )
         column=(type=char(10) update=yes updatewhereclause=yes name=name dbname="bridge_fruit.name" )
         retrieve="PBSELECT( VERSION(400) TABLE(NAME=~"bridge_fruit~" ) COLUMN(NAME=~"bridge_fruit.id~") COLUMN(NAME=~"bridge_fruit.name~")) " update="bridge_fruit" updatewhere=0 updatekeyinplace=no )
        column(band=detail id=2 x="9" y="8" height="76" width="274" name=name edit.limit=10 )
        """;

    private static IDataStore RetrieveFruits()
    {
        Sql("DROP TABLE IF EXISTS bridge_fruit; CREATE TABLE bridge_fruit (id int PRIMARY KEY, name varchar(10));" +
            "INSERT INTO bridge_fruit VALUES (1, 'apple'), (2, 'pear');");
        var dataStore = DataStore.Create(new DataObject(Syntax), new PostgreSqlDataContext(new PostgreSqlDataContextOptions(ConnectionString)));
        dataStore.Retrieve();
        return dataStore;
    }

    private static string Sql(string text)
    {
        using var connection = new NpgsqlConnection(ConnectionString);
        connection.Open();
        using var command = new NpgsqlCommand(text, connection);
        return command.ExecuteScalar()?.ToString();
    }

    [Theory]
    [InlineData(PbResultStyle.AffectedRows, 2)]
    [InlineData(PbResultStyle.Flags, 1)]
    public void Retrieved_rows_are_read_changed_and_saved(PbResultStyle style, int result)
    {
        var dataStore = RetrieveFruits();
        var ids = dataStore.GetValues<int>("id");
        Assert.Equal(new[] { "apple", "pear" }, dataStore.GetValues<string>("name").OrderBy(m => m));
        Assert.Equal("bridge_fruit.name~Nbridge_fruit", dataStore.Describe("name.dbName DataWindow.Table.UpdateTable"));

        DataStoreExtensions.SetValues(dataStore, "name", 0, 1, ids.Select(id => id == 1 ? "plum" : "fig").ToArray());

        Assert.Equal(result, dataStore.Update(true, style));
        Assert.Equal("plum,fig", Sql("SELECT string_agg(name, ',' ORDER BY id) FROM bridge_fruit"));
    }

    [Fact]
    public void A_save_the_database_refuses_gives_minus_one_and_changes_nothing()
    {
        var dataStore = RetrieveFruits();

        DataStoreExtensions.SetItem(dataStore, 0, "name", "far too long a name");

        Assert.Equal(-1, dataStore.Update(true, PbResultStyle.AffectedRows));
        Assert.Equal("apple,pear", Sql("SELECT string_agg(name, ',' ORDER BY id) FROM bridge_fruit"));
    }

    [Fact]
    public void Rows_set_into_the_filter_buffer_leave_the_primary_rows()
    {
        var dataStore = RetrieveFruits();

        DataStoreExtensions.SetRowsData(dataStore, new[] { new Fruit { Id = 3, Name = "kiwi" } }, DwBuffer.Filter);

        Assert.Equal(2, dataStore.RowCount);
        Assert.Equal(1, dataStore.FilteredCount);
    }

    [Fact]
    public void A_row_reads_into_a_model_with_a_computed_property()
    {
        var fruit = DataStoreExtensions.GetRowData<LabelledFruit>(RetrieveFruits(), 0);

        Assert.Equal("1 apple", fruit.Label);
    }

    [Fact]
    public void Templates_named_where_the_syntax_has_no_export_or_import_section_are_kept()
    {
        var window = DataStore.Create(new DataObject(Syntax)).DwMeta.DataWindow;

        window.Export.Xml.UseTemplate = "fruit_list";
        window.Import.Xml.UseTemplate = "fruit_import";

        Assert.Equal("fruit_list", window.Export.Xml.UseTemplate);
        Assert.Equal("fruit_import", window.Import.Xml.UseTemplate);
    }

    [Fact]
    public void A_cloned_definition_has_tree_levels_of_its_own()
    {
        var original = new DataObject(Syntax + "\ntree(level=(collapsedtreenodeiconname=\"shut.bmp\"))");
        var clone = (DataObject)original.Clone();

        clone.DataWindow.Tree.Levels[0].CollapsedTreeNodeIconName.Value = "open.bmp";

        Assert.Equal("shut.bmp", original.DataWindow.Tree.Levels[0].CollapsedTreeNodeIconName.Value);
    }

    public class Fruit
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }

    public class LabelledFruit
    {
        public string Label => $"{Id} {Name}";
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
