/*
 * Opens a .pbw workspace, finds its targets and offers lookups at the workspace, target and
 * library levels. Load reads every line, and between a line equal to "@begin Targets" and the next
 * "@end;" it takes the text between the first and last double quote on each line as a .pbt path,
 * decodes escapes and resolves it against the .pbw folder. Targets are created in file order with
 * an increasing Order but are not parsed; their library lists and each library's objects load on
 * first use, so the lookup extensions may open many files.
 */
#nullable disable

namespace PowerBuilder.CodeAnalysis
{
    /// <summary>
    /// PowerBuilder 工作空间。
    /// </summary>
    public class PbWorkspace : PbObject
    {
        /// <summary>
        /// Unlike the PbTarget trim set, spaces are not removed here.
        /// </summary>
        private static readonly char[] _trimChar = ['\"', ';'];

        private PbWorkspace()
        {
            
        }

        /// <summary>
        /// 获取pbw的Target全部组件
        /// </summary>
        public IReadOnlyList<PbTarget> Targets { get; private set; }

        /// <summary>
        /// 使用 pbw 文件路径初始化一个 <see cref="PbWorkspace"/> 实例。
        /// </summary>
        /// <param name="pbwPath">pbw 文件路径。</param>
        /// <returns>已载入的 <see cref="PbWorkspace"/>。</returns>
        /// <exception cref="Exception">文件不存在时抛出。</exception>
        public static PbWorkspace Load(string pbwPath)
        {
            if(!File.Exists(pbwPath))
            {
                throw new Exception($"{pbwPath} is not exist!");
            }

            PbWorkspace workspace = new PbWorkspace()
            {
                Name = Path.GetFileName(pbwPath),
                FilePath = pbwPath,
                Dirctory = Path.GetDirectoryName(pbwPath),
            };

            //获取pbw的Target
            var order = 0;
            // Lines before the Targets block are skipped. Lines are compared whole, so indentation
            // or trailing spaces on a marker line stop it matching.
            var hasReadTarget = false;
            var allLines = File.ReadAllLines(pbwPath);
            List<PbTarget> targets = new List<PbTarget>();
            foreach(var line in allLines)
            {
                if(line.Equals("@begin Targets", StringComparison.OrdinalIgnoreCase))
                {
                    hasReadTarget = true;
                    continue;
                }

                // The end marker counts only once the block has started.
                if(hasReadTarget && line.Equals("@end;", StringComparison.OrdinalIgnoreCase))
                {
                    break;
                }

                if(hasReadTarget)
                {
                    var first = line.IndexOf('\"');
                    var last = line.LastIndexOf('\"');
                    // The line needs a pair of quotes, with the opening one after position 0;
                    // other lines in the block are skipped.
                    if(first > 0 && last > first)
                    {
                        // E.g. for a line of two spaces followed by "app\main.pbt"; the first
                        // quote is at 2 and the last at 15, so the substring is app\main.pbt.
                        var pbtPath = UnicodeUtility.ConvertUnicode(line.Substring(first + 1, last - first - 1).Trim(_trimChar));
                        pbtPath = Path.GetFullPath(Path.Combine(workspace.Dirctory, pbtPath));
                        PbTarget target = new PbTarget()
                        {
                            Order = order,
                            Workspace = workspace,
                            FilePath = pbtPath,
                            Name = Path.GetFileName(pbtPath),
                            Dirctory = Path.GetDirectoryName(pbtPath)
                        };
                        targets.Add(target);
                        order++;
                    }
                }
            }

            workspace.Targets = targets;
            return workspace;
        }
    }

    /// <summary>
    /// <see cref="PbWorkspace"/> 的静态扩展。
    /// </summary>
    public static class PbWorkspaceExtensions
    {
        /// <summary>
        /// Compares with the full resolved .pbt path, ignoring case, and returns null when nothing
        /// matches; a relative path argument will not match.
        /// </summary>
        public static PbTarget GetTarget(this PbWorkspace workspace, string target)
        {
            return workspace.Targets.FirstOrDefault(x => x.FilePath.Equals(target, StringComparison.OrdinalIgnoreCase));
        }

        public static PbLibrary GetLibrary(this PbWorkspace workspace, string target, string pblPath)
        {
            var pbtFile = GetTarget(workspace, target);
            return pbtFile?.Libraries.FirstOrDefault(x => x.FilePath.Equals(pblPath, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Loads the library list of each target in Order until one lists the path; the first such
        /// target wins, and its list is searched again to return the library.
        /// </summary>
        public static PbLibrary GetLibrary(this PbWorkspace workspace, string pblPath)
        {
            var pbtFile = workspace.Targets.FirstOrDefault(x => x.Libraries.Any(y => y.FilePath.Equals(pblPath, StringComparison.OrdinalIgnoreCase)));
            return pbtFile?.Libraries.FirstOrDefault(x => x.FilePath.Equals(pblPath, StringComparison.OrdinalIgnoreCase));
        }

        public static PbLibrary GetLibrary(this PbTarget target, string pblPath)
        {
            return target.Libraries.FirstOrDefault(x => x.FilePath.Equals(pblPath, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Targets are tried in workspace order and the first match wins; a null workspace gives
        /// null.
        /// </summary>
        public static PblObject GetDataWindow(this PbWorkspace workspace, string dwName)
        {
            if(workspace == null)
            {
                return null;
            }

            PblObject dataWindow = null;

            foreach(var target in workspace.Targets)
            {
                dataWindow = GetDataWindow(target, dwName);
                if(dataWindow != null)
                {
                    break;
                }
            }

            return dataWindow;
        }

        public static PblObject GetDataWindow(this PbTarget target, string dwName)
        {
            // Libraries are parsed one by one as the search reaches them. The name is compared
            // with the full stored entry name, extension included, so a DataWindow stored as
            // d_orders.srd is found only by that full name.
            return target.Libraries.SelectMany(x => x.Objects).FirstOrDefault(x => x.Name.Equals(dwName, StringComparison.OrdinalIgnoreCase) && x.ObjectType == PbObjectType.PB_DataWindow);
        }


        public static IEnumerable<PblObject> GetDataWindows(this PbLibrary library)
        {
            // Besides the type, this also requires the name to end with ".srd", compared with
            // case.
            return library.Objects.Where(x => x.ObjectType == PbObjectType.PB_DataWindow && x.Name.EndsWith(".srd"));
        }

        public static PblObject GetDataWindow(this PbLibrary library, string dwName)
        {
            return GetDataWindows(library).FirstOrDefault(x => x.Name.Equals(dwName, StringComparison.OrdinalIgnoreCase));
        }
    }
}
