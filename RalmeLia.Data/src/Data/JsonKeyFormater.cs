/*
 * Renders a data key as text by passing "." as the separator and "[" and "]" as the brackets to
 * the key's ToTextString.
 */
namespace RalmeLia.Data
{
    internal class JsonKeyFormater : IDataKeyFormater
    {
        public string Format(DataKey key)
        {
            return key.ToTextString(".", "[", "]");
        }
    }
}
