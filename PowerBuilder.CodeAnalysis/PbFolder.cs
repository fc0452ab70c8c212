using System.IO;

#nullable disable

namespace PowerBuilder.CodeAnalysis
{
    /// <summary>
    /// 代表一个 PowerBuilder 导出目录。
    /// 该类型用于延迟解析磁盘上的目录，并枚举其中包含的 DataWindow 文件。
    /// </summary>
    public class PbFolder: PbObject
    {
        private List<string> _dwFiles;

        internal PbFolder()
        {

        }


        /// <summary>
        /// 获取当前目录中的 DataWindow 文件。
        /// 首次访问此属性时，将枚举子目录中的 .srd 文件并加以缓存。
        /// </summary>
        public IReadOnlyList<string> Files
        {
            get
            {
                if(_dwFiles == null)
                {
                    // Runs only while the list is null; LoadLibrary assigns an empty list before
                    // any check, so a missing directory is cached as empty and never rescanned.
                    LoadLibrary();
                }

                return _dwFiles;
            }
        }

        /// <summary>
        /// 枚举当前目录中的 DataWindow 文件。
        /// 方法会搜索目录下各个直接子目录中的 .srd 文件。
        /// </summary>
        private void LoadLibrary()
        {
            // Assigned first, so Files never returns null, even when the path does not exist.
            _dwFiles = new List<string>();
            if(!Directory.Exists(FilePath))
            {
                return;
            }

            // Only files one level down are collected; .srd files directly in FilePath or nested
            // deeper are not listed.
            foreach(var dir in Directory.GetDirectories(FilePath))
            {
                foreach(var file in Directory.GetFiles(dir, "*.srd"))
                {
                    _dwFiles.Add(file);
                }
            }
        }

        /// <summary>
        /// 用指定的目录路径初始化一个 <see cref="PbFolder"/> 实例。
        /// </summary>
        /// <param name="folder">要加载的目录路径。</param>
        /// <returns>已创建的 <see cref="PbFolder"/> 实例。</returns>
        public static PbFolder Load(string folder)
        {
            // Nothing touches the disk here; a missing folder only shows up as an empty Files
            // list.
            return new PbFolder()
            {
                FilePath = folder,
                Name = Path.GetFileName(folder),
                Dirctory = Path.GetDirectoryName(folder),
            };
        }
    }
}
