/*
 * Holds a byte buffer plus a separate size field, and lets callers read, overwrite, slice, compare
 * and join bytes, and write typed values at an offset. Length reports the current array length,
 * while Size reports the stored size field. Every assignment to Value or Size runs through one
 * private setter, which truncates the incoming array to the size when the size is nonzero. Writes
 * go into the existing array in place, so Value and GetByteArray hand back the live buffer rather
 * than a copy.
 */
using System.Text;

namespace PowerScript.Bridge;

public class PbBlob
{
    /// <summary>
    /// Backing bytes. This can be null after Value is set to null or after a null array is
    /// converted, and Length is then 0.
    /// </summary>
    private byte[] _data;

    /// <summary>
    /// Size limit applied by SetValue. A value of 0 means the next assigned array is adopted whole
    /// and its length becomes the size.
    /// </summary>
    private uint _size;

    public PbBlob()
    {
        _data = [];
    }

    /// <summary>
    /// Keeps the given array without copying it, so later changes to that array show in the blob. A
    /// null array leaves a blob with null data and size 0.
    /// </summary>
    private PbBlob(byte[] bytes)
    {
        _data = bytes;
        _size = (uint)(bytes?.Length ?? 0);
    }

    /// <summary>
    /// Create blob with specified size
    /// </summary>
    public PbBlob(uint size)
    {
        _size = size;
        _data = new byte[size];
        // To avoid set value 0 for byte
        var defValue = (byte)PbDefault.DefaultValue(typeof(byte));
        for (uint i = 0; i < size; i++)
        {
            _data[i] = defValue;
        }
    }

    public static PbBlob Create(byte[] bytes)
    {
        // Unlike the implicit byte[] conversion, a null array gives no blob at all.
        if (bytes is null)
        {
            return null;
        }
        return new PbBlob(bytes);
    }

    public static PbBlob Create(string text, Encoding encoding = null)
    {
        // default encoding
        encoding ??= Encoding.Unicode;

        // Encoding.Unicode is UTF-16 little-endian, so each character of plain text takes two
        // bytes.
        return new PbBlob(encoding.GetBytes(text));
    }

    /// <summary>
    /// GetByte method returns the value of the byte trasferred as by the "position" argument
    /// </summary>
    public short GetByte(uint position, ref byte byteData)
    {
        // When the zero-based position is inside the buffer, the byte there is written into
        // byteData and the method returns 1. Otherwise it returns -1 and leaves byteData
        // unchanged.
        short retVal = -1;
        if (position < Length)
        {
            byte[] temp = new byte[1];
            Array.Copy(Value, position, temp, 0, 1);
            byteData = temp[0];
            retVal = 1;
        }

        return retVal;
    }

    /// <summary>
    /// SetByte method sets the byte in the position specified by the position argument
    /// </summary>
    public short SetByte(uint position, byte byteData)
    {
        // Overwrites one byte in place and returns 1. A position at or past Length returns -1 and
        // changes nothing, because the buffer is never grown.
        short retVal = -1;

        if (position < Length)
        {
            byte[] temp = new byte[1];
            temp[0] = byteData;
            if ((position + (ulong)temp.Length) <= Length)
            {
                Array.Copy(sourceArray: temp, sourceIndex: 0, destinationArray: Value, position, length: 1);
                retVal = 1;
            }
        }

        return retVal;
    }

    /// <summary>
    /// GetByteArray method returns a byte array of the blob
    /// </summary>
    public byte[] GetByteArray()
    {
        // Returns the backing array itself, so edits to the result change this blob.
        return Value;
    }

    /// <summary>
    /// BlobMid method extracts a portion of an existing blob
    /// </summary>
    public PbBlob BlobMid(uint position)
    {
        // A position equal to Length passes this check and, through the two-argument overload,
        // yields an empty blob.
        if (position > Length)
            return new PbBlob();

        var length = Length - position;
        return BlobMid(position, length);
    }

    /// <summary>
    /// BlobMid method extracts a portion of an existing blob
    /// </summary>
    public PbBlob BlobMid(uint position, uint length)
    {
        if (position > Length)
            return new PbBlob();

        // Clamps the window to the buffer. With Length 10, position 3 and length 20, the start
        // stays 3 and the count becomes min(10 - 3, 20) = 7, so bytes 3 through 9 are copied.
        uint actualLength = Length;
        var actualBegin = position;
        var actualCount = length;
        actualBegin = Math.Max(actualBegin, 0);
        actualCount = Math.Max(actualCount, 0);
        actualBegin = Math.Min(actualLength - 1, actualBegin);
        actualCount = Math.Min(actualLength - actualBegin, actualCount);
        // The result is created with size actualCount, so assigning dest copies it into a fresh
        // array of that size. A count of 0 leaves size 0, and the empty array is adopted.
        var returnBlob = new PbBlob(actualCount);
        byte[] dest = new byte[actualCount];
        Array.Copy(Value, actualBegin, dest, 0, actualCount);
        returnBlob.Value = dest;
        return returnBlob;
    }

    /// <summary>
    /// BlobEdit method inserts a string, blob, or number into another blob
    /// </summary>
    public uint? BlobEdit(uint position, object value, Encoding encoding = null)
    {
        // Converts the value to bytes according to its exact runtime type, then copies them over
        // the buffer starting at position. The result is the offset just past the written bytes,
        // or null when the value is null, its type is not listed here, or the bytes would run past
        // Length. For example, an int at position 4 in a 10-byte blob fills bytes 4 to 7 and
        // returns 8, while the same int at position 8 would need 12 bytes and writes nothing.
        if (value is null)
            return null;

        byte[] bytes = null;
        Type type = value.GetType();
        if (type == typeof(bool))
        {
            // Booleans are written as a four-byte int holding 1 or 0.
            bytes = BitConverter.GetBytes((bool)value ? 1 : 0);
        }
        else if (type == typeof(string))
        {
            var blob = PbBlob.Create(value as string, encoding);
            var buffer = blob.Value;
            // The extra bytes stay zero and follow the encoded text as a terminator: one byte for
            // single-byte encodings, two otherwise.
            var lenByte = (encoding ?? Encoding.Unicode).IsSingleByte ? 1 : 2;
            bytes = new byte[buffer.Length + lenByte];
            Array.Copy(buffer, bytes, buffer.Length);
        }
        else if (type == typeof(PbBlob))
        {
            bytes = (value as PbBlob).Value;
        }
        else if (type == typeof(char))
        {
            // A char is widened to int, so it takes four bytes rather than two.
            bytes = BitConverter.GetBytes((int)(char)value);
        }
        else if (type == typeof(DateTime))
        {
            // Stored as the 8-byte Ticks count.
            bytes = BitConverter.GetBytes((value as DateTime? ?? DateTime.MinValue).Ticks);
        }
        else if (type == typeof(byte) || type == typeof(sbyte))
        {
            bytes = new byte[1];
            bytes[0] = type == typeof(sbyte) ? unchecked((byte)(sbyte)value) : (byte)value;
        }
        else if (type == typeof(short))
        {
            // BitConverter writes numbers in the machine's byte order.
            bytes = BitConverter.GetBytes((short)value);
        }
        else if (type == typeof(int))
        {
            bytes = BitConverter.GetBytes((int)value);
        }
        else if (type == typeof(long))
        {
            bytes = BitConverter.GetBytes((long)value);
        }
        else if (type == typeof(ushort))
        {
            bytes = BitConverter.GetBytes((ushort)value);
        }
        else if (type == typeof(uint))
        {
            bytes = BitConverter.GetBytes((uint)value);
        }
        else if (type == typeof(ulong))
        {
            bytes = BitConverter.GetBytes((ulong)value);
        }
        else if (type == typeof(float))
        {
            bytes = BitConverter.GetBytes((float)value);
        }
        else if (type == typeof(double))
        {
            bytes = BitConverter.GetBytes((double)value);
        }
        else if (type == typeof(decimal))
        {
            using MemoryStream stream = new();
            using BinaryWriter writer = new(stream);
            // BinaryWriter writes a decimal as 16 bytes.
            writer.Write((decimal)value);
            bytes = stream.ToArray();
        }
        else if (type == typeof(byte[]))
        {
            bytes = (byte[])value;
        }

        if (bytes is not null && (position + (ulong)bytes.Length) <= Length)
        {
            Array.Copy(bytes, 0, Value, position, bytes.Length);
            return (uint)(position + bytes.Length);
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Size can differ from Length: setting it above the buffer length only records the new size,
    /// while setting it below truncates the data.
    /// </summary>
    public uint Size
    { get => _size; set { SetSize(value); } }

    /// <summary>
    /// Re-applies the new size to the current data. With 10 bytes, Size = 4 cuts the buffer to 4
    /// bytes, and Size = 8 afterwards keeps those 4 bytes and only stores 8. Size = 0 makes
    /// SetValue adopt the data and reset the size to its length.
    /// </summary>
    private void SetSize(uint size)
    {
        _size = size;

        SetValue(_data);
    }

    public uint Length
    {
        get
        {
            if (_data is not null)
            {
                return (uint)_data.Length;
            }
            return 0;
        }
    }

    public byte[] Value
    { get => _data; set { SetValue(value); } }

    private void SetValue(byte[] v)
    {
        if (v is null)
        {
            _data = null;
            _size = 0u;
            return;
        }

        // With a nonzero size, the incoming array is copied and truncated to the size, so the
        // caller's array is not shared. With size 0, it is adopted as is.
        if (_size > 0)
        {
            var size = _size > v.Length ? (uint)v.Length : _size;
            _data = new byte[size];
            Array.Copy(v, _data, size);
        }
        else
        {
            _data = v;
            _size = (uint)v.Length;
        }
    }

    public static bool operator ==(PbBlob v1, PbBlob v2) => IsEqual(v1, v2);

    public static bool operator !=(PbBlob v1, PbBlob v2) => !IsEqual(v1, v2);

    /// <summary>
    /// Compares contents byte by byte. Two null references are equal, and one null reference is
    /// never equal to a blob.
    /// </summary>
    private static bool IsEqual(PbBlob v1, PbBlob v2)
    {
        if (v1 is null && v2 is null) return true;
        if (v1 is null || v2 is null) return false;
        if (v1.Value.Length == v2.Value.Length)
        {
            for (int i = 0; i < v1.Value.Length; i++)
            {
                if (v1.Value[i] != v2.Value[i])
                {
                    return false;
                }
            }

            return true;
        }
        return false;
    }

    public static PbBlob operator +(PbBlob v1, PbBlob v2)
    {
        // This goes through the overloaded ==, so only null references return null; two empty
        // blobs still concatenate.
        if ((v1 == null) || (v2 == null))
        {
            return null;
        }
        // res starts with size 0, so assigning the buffer adopts it, and setting Size to the
        // combined length then keeps every byte.
        PbBlob res = new();
        uint length = (uint)(v1.Value.Length + v2.Value.Length);
        byte[] buffer = new byte[length];
        Array.Copy(v1.Value, 0, buffer, 0, v1.Value.Length);
        Array.Copy(v2.Value, 0, buffer, v1.Value.Length, v2.Value.Length);
        res.Value = buffer;
        res.Size = length;
        return res;
    }

    public static implicit operator PbBlob(byte[] data)
    {
        return new PbBlob(data);
    }

    public override bool Equals(object obj)
    {
        return IsEqual(this, (PbBlob)obj);
    }

    public override int GetHashCode()
    {
        return base.GetHashCode();
    }

    public override string ToString()
    {
        return ToString(Encoding.Unicode);
    }

    public string ToString(Encoding encoding)
    {
        // Null data prints as an empty string instead of reaching the extension.
        if (_data is null)
            return string.Empty;

        return PbBlobExtensions.String(this, encoding);
    }
}
