/*
 * Tells when a property is saved: always, on create, on update, read back after save, or never.
 */
namespace RalmeLia.Data
{
    public enum SaveStrategy
    {
        Save,
        SaveOnCreate,
        SaveOnUpdate,
        ReadAfterSave,
        Ignore
    }
}
