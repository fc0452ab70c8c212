#nullable disable

namespace PowerBuilder.CodeAnalysis
{
    /// <summary>
    /// 表示 PowerBuilder 工程中的文件或目录对象。
    /// </summary>
    public class PbObject
    {
        /// <summary>
        /// 对象名称。
        /// </summary>
        public string Name { get; internal set; }

        /// <summary>
        /// 对象完整路径。
        /// </summary>
        public string FilePath { get; internal set; }

        /// <summary>
        /// 对象所在目录。
        /// </summary>
        public string Dirctory { get; internal set; }
    }
}
