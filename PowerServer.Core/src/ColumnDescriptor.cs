/*
 * Describes one result column by its position, name and CLR type through IPropertyInfo. The type
 * is written to JSON by TypeNameJsonConverter.
 */
using PowerServer.Shared;
using RalmeLia.Data;
using System;
using System.Text.Json.Serialization;

internal sealed class ColumnDescriptor : IPropertyInfo
{
    private readonly long columnLength;
    private readonly int displayWidth;
    /// <summary>
    /// Chains to the full constructor with a length and display width of zero, for when only
    /// position, name and type are known.
    /// </summary>
    public ColumnDescriptor(int index, string name, Type dataType) : this(index, name, dataType, 0, 0)
    {
    }

    public ColumnDescriptor(int index, string name, Type dataType, long columnLength, int displayWidth)
    {
        this.Index = index;
        this.Name = name;
        this.DataType = dataType;
        this.columnLength = columnLength;
        this.displayWidth = displayWidth;
    }

    public int Index { get; }
    public string Name { get; }

    [JsonConverter(typeof(TypeNameJsonConverter))]
    public Type DataType { get; }
}
