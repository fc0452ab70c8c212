/*
 * Keeps one modified flag per property position. Flags can be set or cleared by single index, by
 * index range or for all positions at once, and HasModified reports whether any flag is set.
 */
namespace RalmeLia.Data
{
    internal interface IPropertiesStateTracker
    {
        bool HasModified { get; }

        int PropertyCount { get; }
        
        bool IsModified(int index);
        
        void MarkModified(int index);

        void MarkNotModified(int index);

        void MarkAllModified();

        void MarkAllNotModified();

        void MarkModified(int indexStart, int indexEnd);

        void MarkNotModified(int indexStart, int indexEnd);
    }
}
