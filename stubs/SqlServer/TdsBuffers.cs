// A stand-in for SQL Server, for the tests on this machine: reading and writing the little-endian
// fields of TDS messages.
using System.Text;

namespace SqlServerStandIn;

/// <summary>
/// Reads the fields of one TDS message body.
/// </summary>
internal sealed class TdsReader(byte[] data)
{
    public int Position;

    public int Remaining => data.Length - Position;

    public byte Peek() => data[Position];

    public byte Byte() => data[Position++];

    public ushort UShort() => (ushort)(Byte() | Byte() << 8);

    public uint UInt() => (uint)(UShort() | UShort() << 16);

    public ulong ULong() => UInt() | (ulong)UInt() << 32;

    public byte[] Bytes(int count)
    {
        var bytes = data.AsSpan(Position, count).ToArray();
        Position += count;
        return bytes;
    }

    /// <summary>
    /// UCS-2 text of the given length in characters.
    /// </summary>
    public string Unicode(int chars) => Encoding.Unicode.GetString(Bytes(chars * 2));

    /// <summary>
    /// Skips ALL_HEADERS (transaction descriptor, outstanding requests) at the start of a request.
    /// </summary>
    public void SkipAllHeaders()
    {
        int length = (int)UInt();
        Position += length - 4;
    }
}

/// <summary>
/// Builds one TDS response and sends it in packets.
/// </summary>
internal sealed class TdsWriter
{
    private readonly MemoryStream _buffer = new();

    public TdsWriter Byte(byte value)
    {
        _buffer.WriteByte(value);
        return this;
    }

    public TdsWriter UShort(int value) => Byte((byte)value).Byte((byte)(value >> 8));

    public TdsWriter Int(int value) => UShort(value).UShort(value >> 16);

    public TdsWriter Long(long value) => Int((int)value).Int((int)(value >> 32));

    public TdsWriter Bytes(ReadOnlySpan<byte> bytes)
    {
        _buffer.Write(bytes);
        return this;
    }

    /// <summary>
    /// B_VARCHAR: a count of characters in one byte, then UCS-2.
    /// </summary>
    public TdsWriter BVarChar(string text) => Byte((byte)text.Length).Bytes(Encoding.Unicode.GetBytes(text));

    /// <summary>
    /// US_VARCHAR: a count of characters in two bytes, then UCS-2.
    /// </summary>
    public TdsWriter USVarChar(string text) => UShort(text.Length).Bytes(Encoding.Unicode.GetBytes(text));

    /// <summary>
    /// A token whose body starts with its length in two bytes.
    /// </summary>
    public TdsWriter Token(byte token, Action<TdsWriter> body)
    {
        var inner = new TdsWriter();
        body(inner);
        var bytes = inner._buffer.ToArray();
        return Byte(token).UShort(bytes.Length).Bytes(bytes);
    }

    /// <summary>
    /// Sends the message as packets of type 4 (tabular result), the last one marked end of message.
    /// </summary>
    public void Send(Stream stream, int packetSize, ushort processId)
    {
        var data = _buffer.ToArray();
        int chunk = packetSize - 8, offset = 0;
        byte packetId = 1;
        do
        {
            int length = Math.Min(chunk, data.Length - offset);
            bool last = offset + length == data.Length;
            var header = new byte[] { 4, (byte)(last ? 1 : 0), (byte)((length + 8) >> 8), (byte)(length + 8),
                (byte)(processId >> 8), (byte)processId, packetId++, 0 };
            stream.Write(header);
            stream.Write(data, offset, length);
            offset += length;
        }
        while (offset < data.Length);
        stream.Flush();
    }
}
