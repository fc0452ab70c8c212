/*
 * Mutable column description for IDescribeContentData: a name, a data type that is null until set,
 * and a length, each kept in its own backing field.
 */
using PowerServer.Core;

internal sealed class ColumnDescriptor2 : IDescribeContentData
{
    private string name;
    private int? dataType;
    private int length;
    
    public string Name 
    {
        get { return this.name; }
        set { this.name = value; }
    }
    public int? DataType
    {
        get { return this.dataType; }
        set { this.dataType = value; }
    }
    public int Length 
    {
        get { return this.length; } 
        set { this.length = value;}
    }
}
