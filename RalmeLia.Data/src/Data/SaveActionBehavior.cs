/*
 * Tells whether a save action runs before or after the save.
 */
namespace RalmeLia.Data
{
    public enum SaveActionBehavior
    {
        BeforeSave,
        AfterSave,
    }
}
