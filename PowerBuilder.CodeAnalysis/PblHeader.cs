/*
 * Reads the start of a .pbl file to learn its format and then the whole node tree. ReadHeader
 * first tries the early mark as 16 single-byte characters; failing that, it expects a four-byte
 * HDR* mark followed by PowerBuilder in UTF-16 and treats the file as PB10. It then seeks to where
 * the first node starts for that format and has the root PblNode read itself and every reachable
 * child.
 */
using System.Text;

#nullable disable

namespace PowerBuilder.CodeAnalysis
{
    /// <summary>
    /// 保存 .pbl 库文件头部信息，主要用于确定库版本及根节点位置。
    /// </summary>
    internal class PblHeader
    {
        private const string PBL_HEADER = "HDR*PowerBuilder";
        private const string PBL_HEADER_PB10_FLAG1 = "HDR*";
        private const string PBL_HEADER_PB10_FLAG2 = "PowerBuilder";

        public PblHeader(string pblFilepath)
        {
            FilePath = pblFilepath;
        }

        /// <summary>
        /// 当前库文件路径。
        /// </summary>
        public string FilePath { get; }

        /// <summary>
        /// 库文件版本。
        /// </summary>
        public PblVersion Version { get; set; }

        /// <summary>
        /// 头部之后的根节点，也就是首个搜索树节点。
        /// </summary>
        public PblNode Node { get; set; }

        /// <summary>
        /// 读取头部信息，并读取由 PblNode 搜索树组织的全部对象。
        /// </summary>
        /// <param name="stream">当前正在读取的 PBl 输入流。</param>
        public void ReadHeader(FileStream stream)
        {
            // Always starts from the file beginning, whatever the caller's stream position.
            stream.Seek(0, SeekOrigin.Begin);

            byte[] flagBuff = new byte[16];

            stream.Read(flagBuff, 0, 16);
            if(Encoding.UTF8.GetString(flagBuff).Equals(PBL_HEADER))
            {
                Version = PblVersion.Early;

                //早期版本 PBL 的头部长度为 1024 字节
                stream.Seek(1024, SeekOrigin.Begin);
            }
            else
            {
                // Rewinds because the 16-byte probe already moved past the first mark.
                stream.Seek(0, SeekOrigin.Begin);
                flagBuff = new byte[4];
                stream.Read(flagBuff, 0, 4);
                var flag = Encoding.UTF8.GetString(flagBuff);
                if(!flag.Equals(PBL_HEADER_PB10_FLAG1))
                {
                    throw new InvalidDataException($"Pbl [{FilePath}]'s version PB10 header flag1 check failed");
                }

                // UTF-16 uses two bytes per character, so the 12-character word takes 24 bytes.
                var length = PBL_HEADER_PB10_FLAG2.Length * 2;
                flagBuff = new byte[length];
                stream.Read(flagBuff, 0, length);
                flag = Encoding.Unicode.GetString(flagBuff);
                if(!flag.Equals(PBL_HEADER_PB10_FLAG2))
                {
                    throw new InvalidDataException($"Pbl [{FilePath}]'s version PB10 header flag2 check failed");
                }

                Version = PblVersion.PB10;

                //PB10 版本 PBL 的头部长度为 1536 字节
                stream.Seek(1536, SeekOrigin.Begin);
            }

            // Version is set before the root node is created, because each entry reads its field
            // widths from this header's Version through its node.
            Node = new PblNode(this);
            if(!Node.ReadNode(stream))
            {
                // Throws instead of returning, so PbLibrary never keeps a header whose tree failed
                // to read.
                throw new InvalidDataException($"Pbl [{FilePath}]'s nodes read failed");
            }
        }
    }
}
