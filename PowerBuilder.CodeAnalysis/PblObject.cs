/*
 * Public wrapper around one library entry. It copies the entry's name, extension and detected
 * type, and GetContent reads the object's bytes from the library file on each call, decoding them
 * as UTF-16 for PB10 libraries and UTF-8 otherwise.
 */
using System.Text;

#nullable disable

namespace PowerBuilder.CodeAnalysis
{
    /// <summary>
    /// 代表 PBL 库中的对象。目前该类型支持读取内部对象内容。
    /// </summary>
    public class PblObject
    {
        private readonly PblEnt _pblEnt;

        internal PblObject(PblEnt pblEnt)
        {
            _pblEnt = pblEnt;

            Name = pblEnt.Name;
            Suffix = Path.GetExtension(pblEnt.Name);
            ObjectType = pblEnt.Type;
        }

        /// <summary>
        /// 对象名称。
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// 对象的扩展名，用来标识它是什么类型对象。
        /// </summary>
        public string Suffix { get; }

        /// <summary>
        /// 对象类型。
        /// </summary>
        public PbObjectType ObjectType { get; }

        /// <summary>
        /// 该对象所属的 PBL 库。
        /// </summary>
        public PbLibrary Library { get; internal set; }

        /// <summary>
        /// 获取对象内容并转换成字符串。
        /// </summary>
        /// <returns>表示对象内容的字符串。</returns>
        public virtual string GetContent()
        {
            if(_pblEnt != null)
            {
                // Not cached: every call reopens the .pbl file and walks the DAT* chain again.
                var data = _pblEnt.GetEntData();
                if(_pblEnt.PblVersion == PblVersion.PB10)
                {
                    // Trailing NUL padding is dropped; an empty data array gives an empty string.
                    return Encoding.Unicode.GetString(data).TrimEnd('\0');
                }

                return Encoding.UTF8.GetString(data).TrimEnd('\0');
            }

            return string.Empty;
        }
    }

}
