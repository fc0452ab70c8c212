/*
 * Resolves property names in compiled expressions against a DataWindow's metadata. Names are tried
 * in order as computed columns, then ordinary row properties, then a fixed set of graph names; a
 * '#' prefix first turns a column id into its name. Computed and ordinary properties become
 * invocations of delegates that read the current row when run. Graph names map to a constant
 * string. Per-DataWindow property data is cached under the DataWindow's unique key.
 */
using Microsoft.Extensions.DependencyInjection;
using RalmeLia.Data;
using RalmeLia.Expressions;
using System.Collections.Concurrent;
using System.Linq.Expressions;

namespace DallaVo.Data;

internal class DwCompilePropertyProvider : DwCompileMetadataProvider
{
    private readonly CacheCollection<string, DwPropertyData> _datas;
    private readonly IDictionary<string, Metadata<Expression>> _graphs;

    public DwCompilePropertyProvider(IServiceProvider services)
    {
        _graphs = InitGraph();
        _datas = new(services.GetService<ICacheProvider>(), "DW_PREFIXCOMPILE_PROPERTY", static x => x);
    }

    public override MetadataType Type { get; } = MetadataType.Property;

    public override bool TryGet(object key, CompileParserOptions options, out Metadata<Expression> metadata)
    {
        metadata = null;

        // Only a concrete DwMeta data source can supply property data; anything else gives no
        // match.
        if (options.DataSource is not DwMeta dwMeta)
            return false;

        var name = (string)key;
        if (name.StartsWith("#"))
        {
            // For example '#3' parses 3 and looks up column id 3; a non-numeric suffix makes
            // int.Parse throw FormatException.
            var colId = int.Parse(name.Substring(1));
            name = dwMeta.DataWindow.Table.FindColumnById(colId)?.Name;

            if (name is null)
                throw new KeyNotFoundException(name);
        }

        var data = _datas.GetOrSet(dwMeta.UniqueKey, () => new DwPropertyData(dwMeta));

        if (data.Computes.TryGetValue(name, out var returnType))
        {
            // The delegate captures name, so the compiled expression reads this column each time
            // it runs. Bind invokes it with the shared data store and row parameters.
            Func<IDataStoreBase, IDwRow, object> method = (ds, row) => CheckRow
            (
                row, () => GetComputeValue(ds, row, name)
            );

            var expression = Bind(Expression.Constant(method));
            // Convert gives the expression the column's declared type in place of object.
            expression = Expression.Convert(expression, returnType);
            metadata = new PropertyMetadata<Expression>(name, expression);
            return true;
        }
        else if (data.Properties.TryGetValue(name, out returnType))
        {
            Func<IDwRow, object> func = row => CheckRow(row, () => row.GetValue(name));
            var expression = Expression.Convert(Expression.Invoke(Expression.Constant(func), [DwCompileParserUtils.Row]), returnType);

            metadata = new PropertyMetadata<Expression>(name, expression);
            // Ordinary properties read only the row, so only the row parameter is marked used.
            options.AddUsedParameter(DwCompileParserUtils.Row, true);

            return true;
        }
        else if (_graphs.TryGetValue(name, out var meta))
        {
            // Graph names compile to the shared constant and mark no parameter as used.
            metadata = new PropertyMetadata<Expression>(name, meta.Value);
            return true;
        }

        return false;

        Expression Bind(Expression func)
        {
            options.AddUsedParameter(DwCompileParserUtils.Row, true);
            options.AddUsedParameter(DwCompileParserUtils.DataStore);

            return Expression.Invoke
            (
                func,
                DwCompileParserUtils.DataStore,
                DwCompileParserUtils.Row
            );
        }
    }

    private object CheckRow(IDwRow row, Func<object> func)
    {
        // Guards both property kinds, so a compiled expression run without a current row fails
        // with PointMinusOneException before any value is read.
        if (row is null)
            throw new PointMinusOneException();

        return func.Invoke();
    }

    private object GetComputeValue(IDataStoreBase ds, IDwRow row, string name)
    {
        // Searches the primary, filter and delete buffers in that order and reads from the first
        // one holding the row id. A negative position means not found, and a row in none of them
        // throws IndexOutOfRangeException.
        var rowPos = ds.GetRowFromRowId(row.Id, DwBuffer.Primary);

        if (rowPos >= 0)
        {
            return ds.GetItem<object>(rowPos, name, DwBuffer.Primary);
        }

        rowPos = ds.GetRowFromRowId(row.Id, DwBuffer.Filter);

        if (rowPos >= 0)
        {
            return ds.GetItem<object>(rowPos, name, DwBuffer.Filter);
        }

        rowPos = ds.GetRowFromRowId(row.Id, DwBuffer.Delete);

        if (rowPos >= 0)
        {
            return ds.GetItem<object>(rowPos, name, DwBuffer.Delete);
        }

        throw new IndexOutOfRangeException();
    }

    private IDictionary<string, Metadata<Expression>> InitGraph()
    {
        var unkown = Expression.Constant("Unkown");
        // Lookups ignore case, so 'Title' and 'TITLE' both match the 'title' entry.
        var graphs = new ConcurrentDictionary<string, Metadata<Expression>>(StringComparer.OrdinalIgnoreCase);
        void addValue(string name)
        {
            graphs.TryAdd(name, new PropertyMetadata<Expression>(name, unkown));
        }
        addValue("title");
        addValue("seriesaxislabel");
        addValue("categoryaxislabel");
        addValue("valuesaxislabel");
        addValue("percentofcategory");
        addValue("category");
        addValue("value");
        addValue("sumforgraph");
        addValue("sumforseries");
        addValue("sumforcategory");
        addValue("percentofgraph");
        addValue("percentofseries");
        addValue("series");
        addValue("seriespercentofgraph");
        addValue("categorypercentofgraph");
        addValue("seriescount");
        addValue("categorycount");
        addValue("graphtype");
        addValue("seriesnumber");
        addValue("categorynumber");

        return graphs;
    }
}
