/*
 * Models one .pbl library file and parses it lazily. The first read of Version or Objects opens
 * the file, lets PblHeader read the header and the whole node tree, and keeps that header. Objects
 * then walks the tree with GetPblEnts and wraps each stored entry in a PblObject that points back
 * to this library; the list is built once and cached. Load checks that the file exists and parses
 * the header at once, while libraries created by PbTarget are parsed on first access.
 */
using System.IO;
using System.Linq;

#nullable disable

namespace PowerBuilder.CodeAnalysis
{
    /// <summary>
    /// 表示 PowerBuilder 的 .pbl 库文件。该文件以搜索树和数据块来组织其中存放的对象。
    /// </summary>
    public class PbLibrary: PbObject
    {
        /// <summary>
        /// Null until LoadPblHeader succeeds. A missing file leaves it null, so each later access
        /// to Version or Objects tries the file again.
        /// </summary>
        private PblHeader _header;
        private List<PblObject> _objects;

        internal PbLibrary()
        {

        }

        /// <summary>
        /// 库在 pbt 文件中的顺序。
        /// </summary>
        public int Order { get; internal set; }

        /// <summary>
        /// 该库所属的目标对象。
        /// </summary>
        public PbTarget Target { get; internal set; }

        /// <summary>
        /// 获取库文件的版本。
        /// </summary>
        public PblVersion Version
        {
            get
            {
                if(_header == null)
                {
                    LoadPblHeader();
                }

                if(_header != null)
                {
                    return _header.Version;
                }

                return PblVersion.Unknow;
            }
        }

        /// <summary>
        /// 库中的全部对象。
        /// </summary>
        public IReadOnlyList<PblObject> Objects
        {
            get
            {
                if(_header == null)
                {
                    LoadPblHeader();
                }

                if(_objects == null)
                {
                    // A null header, from a missing file, gives a null node, which GetPblEnts
                    // turns into an empty list. Objects is then empty rather than null.
                    var ents = GetPblEnts(_header?.Node);
                    _objects = ents.Select(x => new PblObject(x) { Library = this }).ToList();
                }

                return _objects;
            }
        }

        /// <summary>
        /// 读取库文件头部，确定它的搜索树。
        /// </summary>
        private void LoadPblHeader()
        {
            if(!File.Exists(FilePath))
            {
                // pbt文件中有，但实际上没有这个文件
                return;
            }

            using var stream = File.OpenRead(FilePath);
			var header = new PblHeader(FilePath);
			header.ReadHeader(stream);
            // Assigned only after ReadHeader returns, so an exception from a bad header leaves
            // _header null rather than half filled.
            _header = header;
        }

        /// <summary>
        /// 先取当前结点，再遍历左子树和右子树，并返回全部结点上存储的对象。
        /// </summary>
        private List<PblEnt> GetPblEnts(PblNode node)
        {
            var ents = new List<PblEnt>();
            if(node == null)
            {
                return ents;
            }

            // An explicit stack replaces recursion. Pushing Right before Left means the left
            // subtree is popped first, giving the order node, left subtree, right subtree. E.g.
            // root R with left child A and right child B: pop R, push B then A, pop A next, so
            // entries come out as R, A, B.
            var pending = new Stack<PblNode>();
            pending.Push(node);
            while(pending.Count > 0)
            {
                var current = pending.Pop();
                if(current.Ents.Count > 0)
                {
                    ents.AddRange(current.Ents.Values);
                }

                if(current.Right != null)
                {
                    pending.Push(current.Right);
                }

                if(current.Left != null)
                {
                    pending.Push(current.Left);
                }
            }

            return ents;
        }

        /// <summary>
        /// 用PBL文件路径初始化一个PbLibrary实例
        /// </summary>
        public static PbLibrary Load(string pblPath)
        {
            if(!File.Exists(pblPath))
            {
                throw new Exception($"{pblPath} is not exist!");
            }

            var pblFile = new PbLibrary()
            {
                FilePath = pblPath,
                Name = Path.GetFileName(pblPath),
                Dirctory = Path.GetDirectoryName(pblPath),
            };

            pblFile.LoadPblHeader();
            return pblFile;
        }
    }
}
