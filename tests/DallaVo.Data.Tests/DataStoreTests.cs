using System.ComponentModel.DataAnnotations;
using System.Data;
using System.ComponentModel.DataAnnotations.Schema;
using DallaVo.Data;
using RalmeLia.Data;
using RalmeLia.Data.PostgreSql;
using Xunit;

namespace DallaVo.Data.Tests;

/// <summary>
/// Shaped like 002's D_Ozpuffer (plus one computed column): a DataWindow over one table whose
/// PBSELECT gets its columns from the DwColumn attributes.
/// </summary>
[DataWindow("d_ozpuffer", DwStyle.Default)]
[Table("ozpuffer")]
[DwSelect(@"PBSELECT( VERSION(400) TABLE(NAME=""ozpuffer"" ) @(_COLUMNS_PLACEHOLDER_) )")]
[UpdateWhereStrategy(UpdateWhereStrategy.KeyColumns)]
[DwKeyModificationStrategy(UpdateSqlStrategy.DeleteThenInsert)]
public class D_Ozpuffer
{
    [DwColumn("ozpuffer", fieldName: "ozpText")]
    public string Ozptext { get; set; }

    [Key]
    [Identity]
    [DwColumn("ozpuffer", fieldName: "ozpID")]
    public int Ozpid { get; set; }

    /// <summary>
    /// A computed column of the DataWindow.
    /// </summary>
    [DwCompute("ozpid * 10")]
    public int Tenfold { get; set; }
}

/// <summary>
/// The same table through a PBSELECT with a retrieval argument, a WHERE and an ORDER clause.
/// </summary>
[DataWindow("d_ozpuffer_from", DwStyle.Default)]
[Table("ozpuffer")]
[DwParameter("minid", typeof(int))]
[DwSelect(@"PBSELECT( VERSION(400) TABLE(NAME=""ozpuffer"" ) COLUMN(NAME=""ozpuffer.ozptext"") COLUMN(NAME=""ozpuffer.ozpid"") WHERE( EXP1 =""ozpuffer.ozpid"" OP ="">"" EXP2 ="":minid"" ) ORDER(NAME=""ozpuffer.ozptext"" ASC=yes)) ARG(NAME = ""minid"" TYPE = number)")]
public class D_OzpufferFrom
{
    [DwColumn("ozpuffer", fieldName: "ozptext")]
    public string Ozptext { get; set; }

    [Key]
    [DwColumn("ozpuffer", fieldName: "ozpid")]
    public int Ozpid { get; set; }
}

/// <summary>
/// The same table with its key read as a short, as a smallint column is.
/// </summary>
[DataWindow("d_ozpuffer_short", DwStyle.Default)]
[Table("ozpuffer")]
[DwSelect(@"PBSELECT( VERSION(400) TABLE(NAME=""ozpuffer"" ) @(_COLUMNS_PLACEHOLDER_) )")]
public class D_OzpufferShort
{
    [Key]
    [DwColumn("ozpuffer", fieldName: "ozpid")]
    public short Ozpid { get; set; }
}

/// <summary>
/// The same table saved through a procedure for inserts, which hands the new key back in an
/// INOUT argument.
/// </summary>
[DataWindow("d_ozpuffer_proc", DwStyle.Default)]
[Table("ozpuffer")]
[DwSelect(@"PBSELECT( VERSION(400) TABLE(NAME=""ozpuffer"" ) @(_COLUMNS_PLACEHOLDER_) )")]
[DwUpdate(DwUpdateAction.Insert, "ozpuffer_add")]
[DwUpdateParameter(DwUpdateAction.Insert, DwArgumentSource.Column, "p_text", "ozptext", Direction = ParameterDirection.Input)]
[DwUpdateParameter(DwUpdateAction.Insert, DwArgumentSource.Column, "p_id", "ozpid", Direction = ParameterDirection.InputOutput)]
public class D_OzpufferProc
{
    [DwColumn("ozpuffer", fieldName: "ozptext")]
    public string Ozptext { get; set; }

    [Key]
    [DwColumn("ozpuffer", fieldName: "ozpid")]
    public int Ozpid { get; set; }
}

/// <summary>
/// The text column as a drop-down over d_ozpuffer, showing the key of the row with that text.
/// </summary>
[DataWindow("d_ozpuffer_pick", DwStyle.Default)]
[Table("ozpuffer")]
[DwSelect(@"PBSELECT( VERSION(400) TABLE(NAME=""ozpuffer"" ) @(_COLUMNS_PLACEHOLDER_) )")]
public class D_OzpufferPick
{
    [DwColumn("ozpuffer", fieldName: "ozptext")]
    [DwChild("ozptext", "ozpid", typeof(D_Ozpuffer))]
    public string Ozptext { get; set; }
}

/// <summary>
/// A DataStore over a PostgreSQL table the test fills (servers: tests/start-db.sh).
/// </summary>
public class DataStoreTests
{
    private const string PgConnection = "Host=127.0.0.1;Port=5432;Database=backend_test;Username=backend;Password=backend";

    static DataStoreTests()
    {
        // As a host does at start: the DataWindow models of an assembly are found by name.
        DwModelManager.LoadDwModels(options => options.Assemblies.Add(typeof(D_Ozpuffer).Assembly));
    }

    private static DataStore Retrieved()
    {
        var context = new PostgreSqlDataContext(new PostgreSqlDataContextOptions(PgConnection));
        var sql = context.SqlExecutor;
        sql.Execute("drop table if exists ozpuffer");
        sql.Execute("create table ozpuffer (ozpid serial primary key, ozptext varchar(40))");
        sql.Execute("insert into ozpuffer (ozptext) values ('Hecht'), ('Forelle'), ('Hering'), ('Aal')");

        var dataStore = new DataStore("d_ozpuffer", context);
        dataStore.Retrieve();
        dataStore.SetSort("ozpid A");
        dataStore.Sort();
        return dataStore;
    }

    [Fact]
    public void Retrieve_LoadsTheRowsOfTheTable()
    {
        var dataStore = Retrieved();

        Assert.Equal(4, dataStore.RowCount);
        Assert.Equal("Forelle", dataStore.GetItemString(1, "ozptext"));
    }

    [Fact]
    public void FilterThenSort_KeepMatchingRowsInOrder()
    {
        var dataStore = Retrieved();

        Assert.True(dataStore.SetFilter("left(ozptext, 1) = 'H' and ozpid > 0"));
        Assert.True(dataStore.Filter());
        Assert.True(dataStore.SetSort("ozptext desc"));
        Assert.True(dataStore.Sort());

        Assert.Equal(2, dataStore.RowCount);
        Assert.Equal(2, dataStore.FilteredCount);
        Assert.Equal("Hering", dataStore.GetItemString(0, "ozptext"));
        Assert.Equal("Hecht", dataStore.GetItemString(1, "ozptext"));
    }

    [Fact]
    public void Retrieve_WithArgument_AppliesTheWhereAndOrderOfThePbSelect()
    {
        var context = Retrieved().DataContext;
        var dataStore = new DataStore("d_ozpuffer_from", context);

        Assert.Equal(2, dataStore.Retrieve(2));

        Assert.Equal(new[] { "Aal", "Hering" }, dataStore.GetItems<string>("ozptext"));
    }

    [Theory]
    [InlineData("ozptext like 'H%'", 2)]
    [InlineData("ozpid in (1, 4)", 2)]
    [InlineData("(ozpid between 2 and 4) and not (ozptext = 'Aal')", 2)]
    [InlineData("isnull(ozptext) or len(ozptext) > 5", 2)]
    public void Filter_KeepsRowsMatchingTheExpression(string filter, int rows)
    {
        var dataStore = Retrieved();

        Assert.True(dataStore.Filter(filter));

        Assert.Equal(rows, dataStore.RowCount);
        Assert.Equal(4 - rows, dataStore.FilteredCount);
    }

    [Fact]
    public void ComputedColumnAndEvaluate_ComputeOverARow()
    {
        var dataStore = Retrieved();

        Assert.Equal(20, dataStore.GetItemNumber(1, "tenfold"));

        Assert.Equal("FORELLE-2", dataStore.Evaluate<string>("upper(ozptext) + '-' + string(ozpid)", 1));
        Assert.Equal(10, dataStore.Evaluate<int>("sum(ozpid for all)", 0));
    }

    [Fact]
    public void Evaluate_UnknownFunctionOverAllRows_IsReportedAsUnsupported()
    {
        var dataStore = Retrieved();

        var error = Assert.ThrowsAny<NotSupportedException>(() => dataStore.Evaluate<int>("nosuchfunc(ozpid for all)", 0));
        Assert.Contains("nosuchfunc", error.Message);
    }

    [Fact]
    public void FindIndex_FromPastTheLastRow_FindsNothing()
    {
        var dataStore = Retrieved();

        Assert.Equal(3, dataStore.FindIndex("ozptext = 'Aal'", 0, dataStore.RowCount));
        Assert.Equal(-1, dataStore.FindIndex("ozptext = 'Aal'", 4, dataStore.RowCount));
    }

    [Fact]
    public void ConvertXmlTemplate_LoopOnALaterElementOfARepeatedName_LoopsThatElement()
    {
        var dwMeta = new DataStore("d_ozpuffer").DwMeta;
        var template = "<?xml version=\"1.0\"?><fische><item>Fisch</item><item __pbband=\"detail\">ozptext</item></fische>";

        var converted = new DwTemplateConverterFactory().Create(DataFormat.Xml).Convert(dwMeta, template);

        Assert.Matches(@"@foreach\s*\{\s*<item>@\(ozptext\)</item>\s*\}", converted);
    }

    [Fact]
    public void Evaluate_MedianOfUnsortedValues_TakesTheMiddleOfTheSortedValues()
    {
        var dataStore = Retrieved();

        // Lengths 5, 7, 6, 3 in row order.
        Assert.Equal(5, dataStore.Evaluate<int>("median(len(ozptext) for all)", 0));
    }

    [Fact]
    public void Evaluate_SumOfAShortColumn_AddsTheValues()
    {
        var dataStore = new DataStore("d_ozpuffer_short", Retrieved().DataContext);
        dataStore.Retrieve();

        Assert.Equal(10, dataStore.Evaluate<int>("sum(ozpid for all)", 0));
    }

    [Fact]
    public void GroupBy_GetItemByColumnNumber_ReadsThatColumn()
    {
        var dataStore = Retrieved();

        var getter = dataStore.GroupBy("ozpid").First().First();

        Assert.Equal("Hecht", getter.GetItemString((short)1));
    }

    [Fact]
    public void Update_WritesChangedInsertedAndDeletedRows()
    {
        var dataStore = Retrieved();
        dataStore.SetItem(1, "ozptext", "Zander");
        dataStore.DeleteRow(3);
        var row = dataStore.InsertRow(0);
        dataStore.SetItem(row, "ozptext", "Wels");

        dataStore.Update();

        var reread = new DataStore("d_ozpuffer", dataStore.DataContext);
        reread.Retrieve();
        reread.SetSort("ozpid A");
        reread.Sort();
        Assert.Equal(new[] { "Hecht", "Zander", "Hering", "Wels" }, reread.GetItems<string>("ozptext"));
        Assert.Equal(1, reread.RetrieveByKey(2));
        Assert.Equal("Zander", reread.GetItemString(0, "ozptext"));
    }

    [Fact]
    public void Update_ThroughAProcedure_WritesTheReturnedKeyBackToTheRow()
    {
        var context = Retrieved().DataContext;
        context.SqlExecutor.Execute("create or replace procedure ozpuffer_add(p_text varchar, inout p_id int) language plpgsql as $$ begin insert into ozpuffer (ozptext) values (p_text) returning ozpid into p_id; end $$");
        var dataStore = new DataStore("d_ozpuffer_proc", context);
        var row = dataStore.InsertRow(0);
        dataStore.SetItem(row, "ozptext", "Wels");

        Assert.Equal(1, dataStore.Update());

        Assert.Equal(5, dataStore.GetItemNumber(row, "ozpid"));
    }

    [Fact]
    public void ExportStringThenImportString_GivesTheRowsBack()
    {
        var dataStore = Retrieved();
        dataStore.SetItem(0, "ozptext", "Hecht\tgross");
        var copy = new DataStore("d_ozpuffer", dataStore.DataContext);

        Assert.Equal(4, copy.ImportString(dataStore.ExportString(false)));

        Assert.Equal(new[] { "Hecht\tgross", "Forelle", "Hering", "Aal" }, copy.GetItems<string>("ozptext"));
    }

    [Fact]
    public void LookUpDisplay_OfATextWithAnApostrophe_ShowsTheDropDownRow()
    {
        var dataStore = new DataStore("d_ozpuffer_pick");
        dataStore.DwMeta.Columns["ozptext"].Edit.Style = DwEditStyle.Dddw;
        var child = dataStore.GetChild("ozptext");
        child.SetItem(child.InsertRow(0), "ozptext", "O'Brien");
        child.SetItem(0, "ozpid", 7);
        dataStore.SetItem(dataStore.InsertRow(0), "ozptext", "O'Brien");

        Assert.Equal("7", dataStore.Evaluate<string>("lookupdisplay(ozptext)", 0));
    }

    [Fact]
    public void String_WithAFormat_KeepsTheBracketsOfTheValue()
    {
        var dataStore = new DataStore("d_ozpuffer");
        dataStore.SetItem(dataStore.InsertRow(0), "ozptext", "Aal [frisch]");

        Assert.Equal("Aal [frisch]", dataStore.Evaluate<string>("string(ozptext, '[General]')", 0));
    }

    [Fact]
    public void Filter_WithBadText_FailsAndKeepsTheRows()
    {
        var dataStore = Retrieved();

        Assert.ThrowsAny<Exception>(() => dataStore.Filter("ozptext = = 'x'"));
        Assert.Equal(4, dataStore.RowCount);
    }
}
