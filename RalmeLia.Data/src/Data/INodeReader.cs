/*
 * Cursor-style reader over a tree of data nodes. Read moves on and IsEnd reports the end. The
 * current node can be skipped, opened as a nested reader, or taken raw through an IValueReader.
 */
namespace RalmeLia.Data
{
    internal interface INodeReader
    {
        bool IsEnd { get; }

        string Name { get; }

        string CurrentNodeName { get; }

        DataNodeType NodeType { get; }

        IValueReader ValueReader { get; }

        DataNodeType CurrentNodeType { get; }

        bool Read();

        void SkipCurrentNode();

        INodeReader ReadAsNode();

        IValueReader ReadAsRaw();
    }
}
