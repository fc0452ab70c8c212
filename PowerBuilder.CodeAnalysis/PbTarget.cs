/*
 * Reads a .pbt target file to find its libraries. Load only records paths. The first read of
 * Libraries scans for the first line starting with LibList, decodes escape sequences in it, splits
 * it on semicolons and keeps entries ending in .pbl. Each one becomes a PbLibrary with a path
 * resolved against the .pbt folder and an increasing Order. The result is cached, so later changes
 * to the file are not seen.
 */
#nullable disable

namespace PowerBuilder.CodeAnalysis
{
    /// <summary>
    /// 表示 .pbt 文件中的一个 PowerBuilder Target，管理着多个 pbl 库。
    /// </summary>
    public class PbTarget : PbObject
    {
        private const string PBL_LIST_FLAG = "LibList";
        private const string PBL_EXTENSION = ".pbl";

        /// <summary>
        /// Stripped from both ends of the LibList value: spaces, double quotes and the trailing
        /// semicolon.
        /// </summary>
        private static readonly char[] _trimChar = [' ', '\"', ';'];

        private List<PbLibrary> _libraries;

        internal PbTarget()
        {

        }

        /// <summary>
        /// target在pbw中的顺序。
        /// </summary>
        public int Order { get; internal set; }

        /// <summary>
        /// 该目标所属的工作区。
        /// </summary>
        public PbWorkspace Workspace { get; internal set; }

        /// <summary>
        /// 读取pbt文件 的 LibList属性，其中列出了所有的库文件
        /// </summary>
        public IReadOnlyList<PbLibrary> Libraries
        {
            get
            {
                if(_libraries == null)
                {
                    LoadLibrary();
                }

                return _libraries;
            }
        }

        /// <summary>
        /// 读取 LibList 中列出的全部库文件。
        /// </summary>
        private void LoadLibrary()
        {
            // Load never checks the file, so a missing .pbt is reported here, on the first access
            // of Libraries.
            if(!File.Exists(FilePath))
            {
                throw new Exception($"{FilePath} is not exist");
            }

            int order = 0;
            var allLinks = File.ReadAllLines(FilePath);
            var splits = new char[] { ';' };
            List<PbLibrary> libraries = new List<PbLibrary>();
            foreach(var link in allLinks)
            {
                // A case-insensitive prefix match; a line with leading whitespace before LibList
                // does not match.
                if(link.StartsWith(PBL_LIST_FLAG, StringComparison.OrdinalIgnoreCase))
                {
                    //标记 ”LibList“ 开头的内容里面全部都是PB库文件路径，以 “;” 分割连接
                    //中文路径会被编码成转义序列： ”\303\021\301\212\353\202\347\172\376\300\017\152\333“
                    foreach(var pblPath in
                        UnicodeUtility.ConvertUnicode(link.Substring(PBL_LIST_FLAG.Length).Trim(_trimChar)).Split(splits, StringSplitOptions.RemoveEmptyEntries)
                                                            .Where(x => Path.GetExtension(x).Equals(PBL_EXTENSION, StringComparison.OrdinalIgnoreCase)))
                    {
                        // Relative entries are combined with the .pbt directory; an absolute entry
                        // wins in Path.Combine, and GetFullPath resolves ".." segments. E.g.
                        // "..\lib\a.pbl" listed in C:\app\t.pbt gives C:\lib\a.pbl.
                        var path = Path.GetFullPath(Path.Combine(Dirctory, pblPath));
                        PbLibrary pblFile = new PbLibrary()
                        {
                            Order = order,
                            Target = this,
                            FilePath = path,
                            Name = Path.GetFileName(path),
                            Dirctory = Path.GetDirectoryName(path),
                        };
                        libraries.Add(pblFile);
                        order++;
                    }

                    // Only the first LibList line is used; scanning stops here.
                    break;
                }
            }

            // If no LibList line exists, the cached list is empty, not null.
            _libraries = libraries;
        }

        /// <summary>
        /// 使用 pbt 文件路径初始化一个 <see cref="PbTarget"/> 实例。
        /// </summary>
        /// <param name="pbtPath">pbt 文件绝对路径。</param>
        /// <returns>已载入的 <see cref="PbTarget"/>。</returns>
        public static PbTarget Load(string pbtPath)
        {
            return new PbTarget
            {
                FilePath = pbtPath,
                Name = Path.GetFileName(pbtPath),
                Dirctory = Path.GetDirectoryName(pbtPath)
            };
        }
    }
}
