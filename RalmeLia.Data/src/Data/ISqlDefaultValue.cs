/*
 * Carries a default value as text.
 */
namespace RalmeLia.Data
{
    public interface ISqlDefaultValue
    {
        string DefaultValue { get; }
    }
}
