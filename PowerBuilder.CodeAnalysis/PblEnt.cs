/*
 * Parses one ENT* directory entry of a library node and loads the object it describes. ReadEnt
 * reads, in order, the mark, a version field, the data offset, the size, a time value, the comment
 * length and the name length, then the name, and derives the object type from the name's
 * extension. The PB10 or early format comes from the owning node's header and chooses field widths
 * and text encodings. GetEntData later reopens the library file, follows the DAT* chain from the
 * data offset, joins the blocks and drops the leading comment bytes.
 */
using System.Text;

#nullable disable

namespace PowerBuilder.CodeAnalysis
{
    /// <summary>
    /// 表示 PBL 库中存储的每一个单独对象。
    /// </summary>
    internal class PblEnt
    {
        private const string ENT_FLAG = "ENT*";

        /// <summary>
        /// File position of the first DAT* block for this object; zero or less means no data is
        /// loaded.
        /// </summary>
        private int _sourceOffset;
        private int _sourceLength;
        private int _createTime;
        private short _commentLength;
        private short _entNameLength;
        private string _version;

        /// <summary>
        /// The owning node; its header supplies the file path and the format version.
        /// </summary>
        private readonly PblNode _node;

        public PblEnt(PblNode node)
        {
            _node = node;
        }

        public string Name { get; private set; }

        public PbObjectType Type { get; private set; }

        public PblVersion PblVersion
        {
            get
            {
                if(_node != null && _node.Header != null)
                {
                    return _node.Header.Version;
                }

                return PblVersion.Unknow;
            }
        }

        /// <summary>
        /// 获取对象的二进制数据。
        /// 数据开头有长度为 <see cref="_commentLength"/> 的注释，读取时需要将其跳过。
        /// </summary>
        /// <returns>二进制数据。</returns>
        public byte[] GetEntData()
        {
            var filepath = _node?.Header.FilePath;
            // Returned unchanged when there is no data offset, when the chain cannot be read or on
            // any exception, so callers get an empty array rather than null.
            var buff = new byte[0];
            try
            {
                if(_sourceOffset > 0)
                {
                    using(var stream = File.OpenRead(filepath))
                    {
                        stream.Seek(_sourceOffset, SeekOrigin.Begin);

                        PblData data = new PblData();
                        if(data.ReadData(stream))
                        {
                            // The sum of all block lengths; e.g. blocks of 512, 512 and 100 bytes
                            // give 1124.
                            var totalLength = CountEntDataTotalLength(data);
                            if(totalLength > 0)
                            {
                                buff = new byte[totalLength];
                                int offset = 0;
                                // Blocks are copied in chain order, each read from its recorded
                                // payload offset and placed right after the previous one.
                                for(var temp = data; temp != null; temp = temp.Next)
                                {
                                    stream.Seek(temp.Offset, SeekOrigin.Begin);
                                    byte[] tempBuff = new byte[temp.Length];
                                    stream.Read(tempBuff, 0, temp.Length);
                                    tempBuff.CopyTo(buff, offset);
                                    offset += temp.Length;
                                }

                                if(_commentLength > 0)
                                {
                                    //PBL_Version_PB10：这里问题有点多，commentLength 取UTF-8 编码下的文本注释长度
                                    //到UTF-16 编码下取长度需要 *2 ，如果有特殊字符需要处理的更多
                                    int dataCommentLength = _commentLength;
                                    if(PblVersion == PblVersion.PB10)
                                    {
                                        // E.g. a stored comment length of 30 skips 60 bytes in a
                                        // PB10 library and 30 bytes in an early one.
                                        dataCommentLength = dataCommentLength + dataCommentLength;
                                    }

                                    offset = dataCommentLength;
                                    //工程、控件导出的SRD文件前部都有属性注释说明，如果需要，相对长度减去这个偏移
                                    totalLength -= dataCommentLength;
                                    byte[] temps = new byte[totalLength];
                                    // Keeps only the bytes after the comment; with a 1124-byte
                                    // total and a 60-byte comment the result has 1064 bytes.
                                    Array.Copy(buff, dataCommentLength, temps, 0, totalLength);
                                    buff = temps;
                                }
                            }
                        }
                    }
                }
            }
            catch(Exception)
            {

            }
            return buff;
        }

        /// <summary>
        /// 统计对象数据块的总长度。
        /// </summary>
        /// <param name="data">当前对象对应的 <c>DAT*</c> 数据块。</param>
        /// <returns>数据总长度。</returns>
        private int CountEntDataTotalLength(PblData data)
        {
            int length = 0;
            for(var tmp = data; tmp != null; tmp = tmp.Next)
            {
                length += tmp.Length;
            }
            return length;
        }

        /// <summary>
        /// Reads one entry at the current stream position and leaves the stream just after it, so
        /// PblNode can read entries back to back. If the four bytes are not ENT*, it rewinds them
        /// and returns false with every field left unset.
        /// </summary>
        public bool ReadEnt(FileStream stream)
        {
            byte[] flagBuff = new byte[4];
            stream.Read(flagBuff, 0, 4);
            if(Encoding.UTF8.GetString(flagBuff).Equals(ENT_FLAG))
            {
                // The version field must be consumed before the numeric fields, and its width
                // depends on the format.
                ReadVersion(stream);

                // The fields after the version are the data offset (4 bytes), the size (4), a time
                // value (4), the comment length (2) and the name length (2), 16 bytes in all.
                var ui4Length = 4;
                var ui2Length = 2;
                var ui4Buff = new byte[ui4Length];
                var ui2Buff = new byte[ui2Length];
                stream.Read(ui4Buff, 0, ui4Length);
                _sourceOffset = BitConverter.ToInt32(ui4Buff, 0);
                stream.Read(ui4Buff, 0, ui4Length);
                _sourceLength = BitConverter.ToInt32(ui4Buff, 0);
                stream.Read(ui4Buff, 0, ui4Length);
                _createTime = BitConverter.ToInt32(ui4Buff, 0);
                stream.Read(ui2Buff, 0, ui2Length);
                _commentLength = BitConverter.ToInt16(ui2Buff, 0);
                stream.Read(ui2Buff, 0, ui2Length);
                _entNameLength = BitConverter.ToInt16(ui2Buff, 0);

                // The name length comes from the field just read, so the name follows at once;
                // type detection then depends on the name.
                ReadEntName(stream);
                DetectEntType();
            }
            else
            {
                stream.Seek(-4, SeekOrigin.Current);
                return false;
            }

            return true;
        }

        /// <summary>
        /// 读取紧跟在 ENT* 标记之后的版本信息。
        /// PB10 版本以 Unicode 编码存储，占 8 个字节；早期版本占 4 个字节。
        /// </summary>
        private string ReadVersion(FileStream stream)
        {
            // PB10 reads 8 bytes decoded as UTF-16, which is four characters; the early format
            // reads 4 bytes.
            if(PblVersion == PblVersion.PB10)
            {
                byte[] versionBuff = new byte[8];
                stream.Read(versionBuff, 0, 8);
                _version = Encoding.Unicode.GetString(versionBuff);
            }
            else
            {
                byte[] versionBuff = new byte[4];
                stream.Read(versionBuff, 0, 4);
                _version = Encoding.UTF8.GetString(versionBuff);
            }

            return _version;
        }

        /// <summary>
        /// 读取对象名称。PB10 版本以 Unicode 编码解码，其他版本以 UTF-8 编码解码，
        /// 随后去掉两端的 0x00 字符。
        /// </summary>
        private string ReadEntName(FileStream stream)
        {
            Name = string.Empty;

            if(_entNameLength > 0)
            {
                // The length is a byte count, so in PB10 a name of 10 characters takes 20 bytes.
                byte[] nameBuff = new byte[_entNameLength];
                stream.Read(nameBuff, 0, _entNameLength);
                if(PblVersion == PblVersion.PB10)
                {
                    Name = Encoding.Unicode.GetString(nameBuff);
                }
                else
                {
                    Name = Encoding.UTF8.GetString(nameBuff);
                }
                // NUL padding is removed from both ends; e.g. "w_main.srw" followed by two NULs
                // becomes "w_main.srw".
                Name = Name.Trim('\0');
            }

            return Name;
        }

        /// <summary>
        /// 根据对象名称的扩展名推断 PowerBuilder 对象类型。
        /// </summary>
        private void DetectEntType()
        {
            // A blank name gets PB_Unknow, and the steps below keep it, since its empty extension
            // reaches the default branch without matching .bin.
            if(string.IsNullOrWhiteSpace(Name))
            {
                Type = PbObjectType.PB_Unknow;
            }

            char type = ' ';
            string suffixName = System.IO.Path.GetExtension(Name);
            // For .srX extensions the fourth character picks the type, e.g. ".srd" gives 'd', a
            // DataWindow; other extensions use the first letter after the dot. The switch is
            // case-sensitive, so ".SRD" gives 'D' and matches no case.
            if(suffixName.Length > 3 && suffixName.StartsWith(".sr"))
            {
                type = suffixName[3];
            }
            else if(suffixName.Length > 1)
            {
                type = suffixName[1];
            }

            switch(type)
            {
                case 'a':
                    Type = PbObjectType.PB_Application;
                    break;
                case 'd':
                    Type = PbObjectType.PB_DataWindow;
                    break;
                case 'f':
                    Type = PbObjectType.PB_Function;
                    break;
                case 'm':
                    Type = PbObjectType.PB_Menu;
                    break;
                case 'w':
                    Type = PbObjectType.PB_Window;
                    break;
                case 'u':
                    Type = PbObjectType.PB_UserObject;
                    break;
                case 's':
                    Type = PbObjectType.PB_Struct;
                    break;
                case 'x':
                    Type = PbObjectType.PB_ProxyObject;
                    break;
                case 'q':
                    Type = PbObjectType.PB_Query;
                    break;
                case 'j':
                    Type = PbObjectType.PB_Project;
                    break;
                case 'p':
                    Type = PbObjectType.PB_PipeLine;
                    break;
                default:
                    // Reached only for unmatched letters; apart from .bin, Type stays as it was.
                    if(suffixName.Equals(".bin", StringComparison.OrdinalIgnoreCase))
                    {
                        Type = PbObjectType.PB_Binary;
                    }
                    break;
            }

        }
    }
}
