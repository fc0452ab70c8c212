/*
 * Adapts an XmlReader to IValueNodeReader for a single named element. The constructor moves the
 * reader one node forward, onto the element's content. Each typed read returns null if that node
 * is an end element, which is the case for an empty element. Otherwise it reads and converts the
 * text content, then invokes the caller's callback.
 */
using System;
using System.Xml;

namespace RalmeLia.Data
{
    internal class XValueNodeReader : IValueNodeReader
    {
        private readonly Action _afterReadAction;

        public XValueNodeReader(string name, XmlReader reader, Action afterReadAction)
        {
            Name = name;
            Reader = reader;
            _afterReadAction = afterReadAction;
            // Steps off the start tag, so the read methods find either the text content or the end
            // element.
            Reader.Read();
        }

        /// <summary>
        ///     获取Xml节点属性名称。
        /// </summary>
        public string Name { get; }

        /// <summary>
        ///     获取用来读取属性节点的reader。
        /// </summary>
        private XmlReader Reader { get; }

        public object ReadValue()
        {
            // Unlike the typed reads, the callback runs here before the node is checked. Whatever
            // it does to the reader decides the value that is returned.
            _afterReadAction();
            if (Reader.NodeType == XmlNodeType.EndElement) return null;
            return Reader.Value;
        }

        public string ReadAsString()
        {
            // For an empty element the method returns early, and the callback is not invoked.
            if (Reader.NodeType == XmlNodeType.EndElement) return null;
            var value = Reader.ReadContentAsString();
            _afterReadAction();
            return value;
        }

        public int? ReadAsInt32()
        {
            if (Reader.NodeType == XmlNodeType.EndElement) return null;
            // ReadContentAs methods read the text content, convert it with XML schema rules, and
            // move the reader past it. Text that doesn't convert throws.
            var value = Reader.ReadContentAsInt();
            _afterReadAction();
            return value;
        }

        public bool? ReadAsBoolean()
        {
            if (Reader.NodeType == XmlNodeType.EndElement) return null;
            // Under XML schema rules, "true", "false", "1" and "0" are accepted.
            var value = Reader.ReadContentAsBoolean();
            _afterReadAction();
            return value;
        }

        public double? ReadAsDouble()
        {
            if (Reader.NodeType == XmlNodeType.EndElement) return null;
            var value = Reader.ReadContentAsDouble();
            _afterReadAction();
            return value;
        }

        public decimal? ReadAsDecimal()
        {
            if (Reader.NodeType == XmlNodeType.EndElement) return null;
            var value = Reader.ReadContentAsDecimal();
            _afterReadAction();
            return value;
        }

        public DateTime? ReadAsDateTime()
        {
            if (Reader.NodeType == XmlNodeType.EndElement) return null;
            var value = Reader.ReadContentAsDateTime();
            _afterReadAction();
            return value;
        }
    }
}
