/*
 * Follows the chain of DAT* blocks that holds one object's bytes in a .pbl file. ReadData starts
 * at the stream position of the first block and, for each block, checks the four-byte mark, reads
 * a four-byte offset of the next block and a two-byte length, and records where the payload
 * begins. A positive next offset links a new PblData and seeks there. PblEnt.GetEntData then
 * revisits each recorded Offset to copy Length bytes.
 */
namespace PowerBuilder.CodeAnalysis
{
    /// <summary>
    /// 表示 .pbl 库中，一个对象占用的一个数据块（即 DAT* 标记）
    /// </summary>
    internal class PblData
    {
        private const string DATA_FLAG = "DAT*";
        private const int _dataFlagLength = 4;

        /// <summary>
        /// 当前数据块长度。
        /// </summary>
        public short Length { get; set; }

        /// <summary>
        /// 后续数据块。
        /// </summary>
        public PblData Next { get; set; }

        /// <summary>
        /// 当前数据块在文件中的偏移。
        /// </summary>
        public long Offset { get; set; }

        /// <summary>
        /// 从当前数据偏移开始，依次读取后续的数据块并将其写入到数据链表中，直到读完当前对象的全部二进制数据。
        /// </summary>
        /// <param name="stream">当前正在读取的 PBL 文件流。</param>
        /// <returns>读取成功返回 <c>true</c>，否则返回 <c>false</c>。</returns>
        public bool ReadData(FileStream stream)
        {
            int nextOffset = 0;
            PblData current = this;
            // Holds the first block's position and every next offset seen; a chain that points
            // back to a seen offset is treated as broken instead of looping forever.
            var visitedOffsets = new HashSet<long> { stream.Position };
            try
            {
                while(true)
                {
                    var flag = ReadDataFlag(stream);
                    if(!flag.Equals(DATA_FLAG, StringComparison.OrdinalIgnoreCase))
                    {
                        // The stream is rewound to the mark before the throw, which the catch
                        // below turns into a false result.
                        stream.Seek(-_dataFlagLength, SeekOrigin.Current);
                        throw new InvalidDataException("Invalid pbData flag");
                    }

                    byte[] offset = new byte[4];
                    byte[] length = new byte[2];

                    stream.Read(offset, 0, 4);
                    nextOffset = BitConverter.ToInt32(offset, 0);
                    stream.Read(length, 0, 2);
                    current.Length = BitConverter.ToInt16(length, 0);

                    // After the ten header bytes (mark, next offset, length) this is where the
                    // block's payload starts; e.g. a block at 5000 gets Offset 5010.
                    current.Offset = stream.Position;

                    // Zero or a negative offset ends the chain.
                    if(nextOffset > 0)//有后续数据
                    {
                        if(!visitedOffsets.Add(nextOffset))
                        {
                            throw new InvalidDataException("Repeated pbData offset");
                        }

                        PblData temp = new PblData();
                        current.Next = temp;
                        current = temp;
                        stream.Seek(nextOffset, SeekOrigin.Begin);

                    }
                    else//最后一个数据段
                    {
                        break;
                    }
                }

                return true;
            }
            catch(Exception)
            {

            }

            // Any exception ends here; the blocks read so far stay linked to this instance.
            return false;
        }

        /// <summary>
        /// 从当前流位置读取一个长度为 4 的字节块后，试着将其转换为字符串。
        /// 该方法只用来判断当前块是不是 <c>DAT*</c>。
        /// </summary>
        /// <param name="stream">当前正在读取的 PBL 文件流。</param>
        /// <returns>转换后的标识字符串。</returns>
        public string ReadDataFlag(FileStream stream)
        {
            byte[] flag = new byte[_dataFlagLength];
            stream.Read(flag, 0, _dataFlagLength);
            return System.Text.Encoding.UTF8.GetString(flag);
        }
    }
}
