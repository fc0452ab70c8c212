/*
 * A value typed as object with a data type that may be null.
 */
namespace PowerServer.Core;

public interface IContentDataValue
{
    int? DataType { get; }

    object Value { get; } 

}
