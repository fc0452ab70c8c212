/*
 * Keeps only the most recent items, up to a capacity. Enqueue adds an item and, once the count
 * passes the capacity, drops the oldest one. Resize takes both locks, so it waits for any enqueue
 * or snapshot in progress, then discards every held item. ToList holds only the result lock, so it
 * can run alongside an enqueue.
 */
using System.Collections.Concurrent;

internal sealed class BoundedQueue<T>
{
    private readonly object _srcEnqueLock = new object();

    private readonly object _resultLock = new object();

    private ConcurrentQueue<T> _buffer;

    private volatile int _count;

    private volatile int _capacity;

    public BoundedQueue(int capacity)
    {
        _capacity = capacity;
        _buffer = new ConcurrentQueue<T>();
    }

    public int GetCount()
    {
        return _count;
    }

    public int GetCapacity()
    {
        return _capacity;
    }

    public void Resize(int capacity)
    {
        if (capacity <= 0)
        {
            throw new ArgumentException(Messages.InvalidCapacity());
        }

        // Both methods that take the enqueue lock take it first, so the two locks are always
        // acquired in the same order.
        lock (_srcEnqueLock)
        {
            lock (_resultLock)
            {
                _buffer = new ConcurrentQueue<T>();
                _count = 0;
                _capacity = capacity;
            }
        }
    }

    public void Enqueue(T item)
    {
        lock (_srcEnqueLock)
        {
            _buffer.Enqueue(item);
            _count++;
            // With capacity 3 and three items held, a fourth enqueue raises the count to 4, so the
            // oldest item is dequeued and the count returns to 3.
            if (_count > _capacity)
            {
                if (_buffer.TryDequeue(out _))
                {
                    _count--;
                }
            }
        }
    }

    public IList<T> ToList()
    {
        lock (_resultLock)
        {
            return _buffer.ToList();
        }
    }
}
