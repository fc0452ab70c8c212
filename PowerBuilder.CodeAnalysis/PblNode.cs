/*
 * Reads the NOD* blocks that form a .pbl file's binary search tree. Each block has a fixed header
 * with the offsets of its left child, parent and right child and its entry count, followed by that
 * many ENT* entries. ReadNode, called on the root, reads its own block and then walks the tree
 * with a stack, seeking to each child offset, reading it and linking it as Left or Right. All
 * nodes share one PblHeader, which gives the file path and format version to the entries.
 */
#nullable disable

using System.Text;

namespace PowerBuilder.CodeAnalysis
{
    /// <summary>
    /// 表示 PBL 库中的搜索树节点。
    /// 该节点上保存着库中的对象，以及左右子树的偏移。
    /// </summary>
    internal class PblNode
    {
        private const string NODE_FLAG = "NOD*";

        private PblNode _left;
        private PblNode _right;

        private readonly string _pblFilepath;

        public PblNode(PblHeader header)
        {
            Header = header;
            _pblFilepath = header?.FilePath;
            // Keyed by entry name: ReadNodeContent skips blank names, and a second entry with a
            // name already present makes Add throw, which fails the read of that node.
            Ents = new Dictionary<string, PblEnt>();
        }

        /// <summary>
        /// 获取当前结点所属的 .pbl 头部信息。
        /// </summary>
        public PblHeader Header { get; }

        /// <summary>
        /// <see cref="Left"/> 左子树的偏移地址。
        /// </summary>
        public int LeftOffset { get; private set; }

        /// <summary>
        /// 父节点偏移。
        /// </summary>
        public int ParentOffset { get; private set; }

        /// <summary>
        /// <see cref="Right"/> 右子树的偏移地址。
        /// </summary>
        public int RightOffset { get; private set; }

        /// <summary>
        /// 节点剩余空间。
        /// </summary>
        public short RemainSpace { get; private set; }

        /// <summary>
        /// 一个未知的属性。
        /// </summary>
        public short UnKnow { get; private set; }

        /// <summary>
        /// 当前节点上的对象数量。
        /// </summary>
        public short EntCount { get; private set; }

        /// <summary>
        /// 另一个未知的属性。
        /// </summary>
        public short UnKnow1 { get; private set; }

        /// <summary>
        /// 另一个未知的属性。
        /// </summary>
        public int UnKnow2 { get; private set; }

        /// <summary>
        /// 另一个未知的属性。
        /// </summary>
        public int UnKnow3 { get; private set; }

        /// <summary>
        /// 当前节点的左子树。
        /// </summary>
        public PblNode Left
        {
            get { return _left; }
        }

        /// <summary>
        /// 当前节点的右子树。
        /// </summary>
        public PblNode Right
        {
            get { return _right; }
        }

        /// <summary>
        /// 节点上保存的库对象集合。
        /// 集合的键是对象名称。
        /// </summary>
        public Dictionary<string, PblEnt> Ents { get; }

        /// <summary>
        /// 读取节点属性信息，包括左右子树。
        /// </summary>
        /// <returns>执行结果。</returns>
        public bool ReadNode(FileStream stream)
        {
            try
            {
                // Holds the root's position and every child offset taken; an offset seen twice is
                // not read again, so links that form a cycle still let the walk end.
                var visitedOffsets = new HashSet<long> { stream.Position };
                if(!ReadNodeContent(stream))
                {
                    return false;
                }

                var pending = new Stack<PblNode>();
                pending.Push(this);
                while(pending.Count > 0)
                {
                    var node = pending.Pop();

                    // An offset of zero means there is no left child.
                    if(node.LeftOffset > 0 && visitedOffsets.Add(node.LeftOffset))
                    {
                        // ReadSubNode leaves the child null when its block fails to read; that
                        // branch is then dropped and the walk goes on.
                        node.ReadSubNode(stream, node.LeftOffset, out node._left);
                        if(node._left != null)
                        {
                            pending.Push(node._left);
                        }
                    }

                    if(node.RightOffset > 0 && visitedOffsets.Add(node.RightOffset))
                    {
                        node.ReadSubNode(stream, node.RightOffset, out node._right);
                        if(node._right != null)
                        {
                            pending.Push(node._right);
                        }
                    }
                }

                return true;
            }
            catch(Exception)
            {

            }

            // Any exception ends here; children read before the failure stay linked.
            return false;
        }

        /// <summary>
        /// 读取当前节点自身的属性信息及其上的对象，不包括左右子树。
        /// </summary>
        private bool ReadNodeContent(FileStream stream)
        {
            try
            {
                var flag = new byte[4];
                stream.Read(flag, 0, 4);

                // A mismatch throws, and the catch below turns that into a false result.
                if(!Encoding.UTF8.GetString(flag).Equals(NODE_FLAG))
                {
                    throw new InvalidDataException($"pbl [{_pblFilepath}]'s node flag check failed");
                }

                // Reads 28 bytes: three 4-byte offsets, four 2-byte fields and two 4-byte fields,
                // so with the mark a node header is 32 bytes and the entries follow directly.
                ReadNodeGenerateInfo(stream);

                // A negative or zero EntCount reads no entries; an entry that fails to read has an
                // empty name and is skipped.
                for(int i = 0; i < EntCount; i++)
                {
                    var ent = ReadEntObject(stream);
                    if(!string.IsNullOrWhiteSpace(ent.Name))
                    {
                        Ents.Add(ent.Name, ent);
                    }
                }

                return true;
            }
            catch(Exception)
            {

            }

            return false;
        }

        private bool ReadNodeGenerateInfo(FileStream stream)
        {
            var ui4Length = 4;
            var ui2Length = 2;
            var ui4Buff = new byte[ui4Length];
            var ui2Buff = new byte[ui2Length];

            stream.Read(ui4Buff, 0, ui4Length);
            LeftOffset = BitConverter.ToInt32(ui4Buff, 0);

            stream.Read(ui4Buff, 0, ui4Length);
            ParentOffset = BitConverter.ToInt32(ui4Buff, 0);

            stream.Read(ui4Buff, 0, ui4Length);
            RightOffset = BitConverter.ToInt32(ui4Buff, 0);

            stream.Read(ui2Buff, 0, ui2Length);
            RemainSpace = BitConverter.ToInt16(ui2Buff, 0);

            stream.Read(ui2Buff, 0, ui2Length);
            UnKnow = BitConverter.ToInt16(ui2Buff, 0);

            stream.Read(ui2Buff, 0, ui2Length);
            EntCount = BitConverter.ToInt16(ui2Buff, 0);

            stream.Read(ui2Buff, 0, ui2Length);
            UnKnow1 = BitConverter.ToInt16(ui2Buff, 0);

            stream.Read(ui4Buff, 0, ui4Length);
            UnKnow2 = BitConverter.ToInt32(ui4Buff, 0);

            stream.Read(ui4Buff, 0, ui4Length);
            UnKnow3 = BitConverter.ToInt32(ui4Buff, 0);

            return true;
        }

        /// <summary>
        /// 根据传入的偏移数据，设置左/右子树。
        /// </summary>
        private bool ReadSubNode(FileStream stream, int offset, out PblNode pblNode)
        {
            pblNode = null;
            if(offset > 0)
            {
                // The child shares this node's header, so its entries see the same version and
                // path.
                var tmp = new PblNode(Header);
                // Child offsets are absolute positions from the start of the file.
                stream.Seek(offset, SeekOrigin.Begin);
                // Only the child's own block is read here; its children are left to the walk in
                // ReadNode.
                if(!tmp.ReadNodeContent(stream))
                {
                    pblNode = null;
                    return false;
                }
                pblNode = tmp;
            }
            return true;
        }

        /// <summary>
        /// 从当前流位置读取节点上的一个对象。
        /// </summary>
        private PblEnt ReadEntObject(FileStream stream)
        {
            PblEnt pblEnt = new PblEnt(this);
            pblEnt.ReadEnt(stream);
            return pblEnt;
        }
    }
}
