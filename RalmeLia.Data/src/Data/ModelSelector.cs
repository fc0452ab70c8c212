/*
 * Chooses which models to take: all of them, only the changed ones, or only the unchanged ones.
 */
namespace RalmeLia.Data
{
    public enum ModelSelector
    {
        All,
        ChangedOnly,
        UnchangedOnly
    }
}
