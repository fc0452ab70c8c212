/*
 * Adapts a Newtonsoft JsonReader to IValueNodeReader for a single named JSON property. Each read
 * advances the reader by one token and converts it. It then invokes the callback supplied by the
 * caller before returning.
 */
using System;
using Newtonsoft.Json;

namespace RalmeLia.Data
{
    internal class JValueNodeReader : IValueNodeReader
    {
        /// <summary>
        /// Invoked after every read, so the owner can track or adjust the reader's position.
        /// </summary>
        private readonly Action _afterReadAction;

        public JValueNodeReader(string name, JsonReader reader, Action afterReadAction)
        {
            Name = name;
            Reader = reader;
            _afterReadAction = afterReadAction;
        }

        /// <summary>
        ///     获取Json节点属性名称。
        /// </summary>
        public string Name { get; }

        /// <summary>
        ///     获取用来读取属性节点的reader。
        /// </summary>
        private JsonReader Reader { get; }

        public object ReadValue()
        {
            // The callback runs after Read but before Value is taken. If the callback moves the
            // reader, the returned value is the one at its new position.
            Reader.Read();
            _afterReadAction();
            return Reader.Value;
        }

        /// <summary>
        /// The ReadAs methods advance to the next token and convert it. For a JSON null, Newtonsoft
        /// returns null.
        /// </summary>
        public string ReadAsString()
        {
            var value = Reader.ReadAsString();
            _afterReadAction();
            return value;
        }

        public int? ReadAsInt32()
        {
            var value = Reader.ReadAsInt32();
            _afterReadAction();
            return value;
        }

        public bool? ReadAsBoolean()
        {
            var value = Reader.ReadAsBoolean();
            _afterReadAction();
            return value;
        }

        public double? ReadAsDouble()
        {
            var value = Reader.ReadAsDouble();
            _afterReadAction();
            return value;
        }

        public decimal? ReadAsDecimal()
        {
            var value = Reader.ReadAsDecimal();
            _afterReadAction();
            return value;
        }

        public DateTime? ReadAsDateTime()
        {
            var value = Reader.ReadAsDateTime();
            _afterReadAction();
            return value;
        }
    }
}
