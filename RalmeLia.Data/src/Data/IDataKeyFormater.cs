/*
 * Formats a DataKey as a string.
 */
namespace RalmeLia.Data;

public interface IDataKeyFormater
{
    string Format(DataKey key);
}
