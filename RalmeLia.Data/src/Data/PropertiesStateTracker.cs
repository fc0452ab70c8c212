/*
 * Keeps one modified flag per property index in a BitArray, with every flag clear at the start.
 */
using System.Collections;

namespace RalmeLia.Data;

internal class PropertiesStateTracker(int propertyCount) : IPropertiesStateTracker
{
    private readonly BitArray _items = new(propertyCount, false);

    public int PropertyCount { get; } = propertyCount;

    public bool IsModified(int index)
    {
        return _items[index];
    }

    public void MarkModified(int index)
    {
        _items[index] = true;
    }

    public void MarkNotModified(int index)
    {
        _items[index] = false;
    }

    public void MarkAllModified()
    {
        _items.SetAll(true);
    }

    public void MarkAllNotModified()
    {
        _items.SetAll(false);
    }

    /// <summary>
    /// Both ends are inclusive: (2, 4) sets indexes 2, 3 and 4. Indexes outside 0 to
    /// PropertyCount-1 throw.
    /// </summary>
    public void MarkModified(int indexStart, int indexEnd)
    {
        for (int i = indexStart; i <= indexEnd; i++)
        {
            _items[i] = true;
        }
    }

    public void MarkNotModified(int indexStart, int indexEnd)
    {
        for (int i = indexStart; i <= indexEnd; i++)
        {
            _items[i] = false;
        }
    }

    public bool HasModified
    {
        // Scans every bit on each call.
        get { return _items.Cast<bool>().Contains(true); }
    }
}
