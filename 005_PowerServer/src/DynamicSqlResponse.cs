using RalmeLia.Data;
using System.Collections.Generic;

/// <summary>
/// A statement can yield several result sets; the list starts empty, never null.
/// </summary>
internal class DynamicSqlResponse : ResultBase
{
    private int sqlCode;
    private int rowCount;
    private string sqlId;
    private string statement;
    private DataFormat dataFormat;
    private int startRow;
    private int endRow;
    private bool hasResult;
    private bool isProcedure;
    private bool isMultiple;
    private IDynamicDataSource primaryResult;
    private IList<IDynamicDataSource> results = new List<IDynamicDataSource>();
}
