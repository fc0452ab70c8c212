using System.Collections;

namespace PowerScript.Bridge;

/// <summary>
/// Script-style array: either unbounded and growing, or bounded with fixed one or two dimensions.
/// </summary>
public class PbArray<T> : IEnumerable<T>
{
    /// <summary>
    /// Add() is only allowed until the first indexed set; after that it throws.
    /// </summary>
    private bool _allowAdd = true;

    /// <summary>
    /// New an instance of PbArray{T} as unbounded array.
    /// </summary>
    public PbArray()
    {
        // Parameterless form starts unbounded, so elements can be appended.
        InternalPbArray = new PbUnboundedArray<T>(zeroBased: false);
    }

    /// <summary>
    /// New an instance of PbArray{T} as bounded single-dimensional array with the given length.
    /// </summary>
    /// <param name="length">The upper bounds of single-dimensional array</param>
    public PbArray(int length)
    {
        InternalPbArray = new PbBoundedArray<T>(length, zeroBased: false);
    }

    /// <summary>
    /// New an instance of PbArray{T} as bounded double-dimensional array with the given length.
    /// </summary>
    /// <param name="length1">The upper bound of first dimension for bounded array</param>
    /// <param name="length2">The upper bound of second dimension for bounded array</param>
    public PbArray(int length1, int length2)
    {
        InternalPbArray = new PbBoundedArray<T>(length1, length2, zeroBased: false);
    }

    /// <summary>
    /// Get the count of array
    /// </summary>
    public int Length => InternalPbArray.Length;

    /// <summary>
    /// Gets array value type.
    /// </summary>
    public Type ElementType => typeof(T);

    /// <summary>
    /// Returns inner PB array
    /// </summary>
    internal PbArrayBase<T> InternalPbArray { get; }

    /// <summary>
    /// Get or set element with index
    /// </summary>
    /// <param name="index">The element index</param>
    public T this[int index]
    {
        get => GetValue(index);
        set => SetValue(value, index);
    }

    /// <summary>
    /// Get or set element with two indexes
    /// </summary>
    /// <param name="index1">The first dimension index</param>
    /// <param name="index2">The second dimension index</param>
    public T this[int index1, int index2]
    {
        get => GetValue(index1, index2);
        set => SetValue(value, index1, index2);
    }

    public T GetValue(int index)
    {
        return InternalPbArray.GetValue(index);
    }

    public T GetValue(int index1, int index2)
    {
        return InternalPbArray.GetValue(index1, index2);
    }

    public void SetValue(T value, int index)
    {
        InternalPbArray.SetValue(value, index);

        // Mixing indexed assignment with later Add() calls is refused from here on.
        _allowAdd = false;
    }

    public void SetValue(T value, int index1, int index2)
    {
        InternalPbArray.SetValue(value, index1, index2);

        _allowAdd = false;
    }

    public int GetLowerBound(int dimension)
    {
        return InternalPbArray.GetLowerBound(dimension);
    }

    public int GetUpperBound(int dimension)
    {
        return InternalPbArray.GetUpperBound(dimension);
    }

    public void Add(T value)
    {
        if (!_allowAdd)
            throw new AddAfterSetValueException();

        InternalPbArray.Add(value);
    }

    public IEnumerator<T> GetEnumerator()
    {
        return new PbArrayEnumerator<T>(InternalPbArray);
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    /// <summary>
    /// The result is unbounded and filled by indexed set, so Add() is refused on it afterwards.
    /// </summary>
    public static implicit operator PbArray<T>(T[] data)
    {
        PbArray<T> result = new();
        for (int i = 0; i < data.Length; i++)
        {
            result[i + 1] = data[i];
        }

        return result;
    }

    public static implicit operator PbArray<T>(T[,] data)
    {
        // The result is bounded to the source array's two lengths.
        PbArray<T> result = new(data.GetLength(0), data.GetLength(1));
        for (int i = 0; i < data.GetLength(0); i++)
        {
            for (int j = 0; j < data.GetLength(1); j++)
            {
                result[i + 1, j + 1] = data[i, j];
            }
        }

        return result;
    }
}
