/*
 * Gives each element a settable ElementName, an ElementType, and a Clone that returns a copy.
 */
using System;

namespace RalmeLia.Data
{
    abstract class SqlElement : ICloneable<SqlElement>
    {
        public SqlElement(string name)
        {
            this.ElementName = name;
        }

        public abstract SqlElementType ElementType { get; }

        public string ElementName { get; internal set; }

        public abstract SqlElement Clone();
    }
}
