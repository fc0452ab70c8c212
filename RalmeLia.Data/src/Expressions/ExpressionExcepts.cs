/*
 * Exception types for expression parsing and evaluation. Each one fixes its message format, so
 * callers pass only the name or types involved.
 */
using System;

namespace RalmeLia.Expressions
{
    /// <summary>
    /// Derives from NotSupportedException, as the identifier variant does, so a handler for that
    /// base type catches both.
    /// </summary>
    internal class MethodNotSupportedException : NotSupportedException
    {
        public MethodNotSupportedException(string name) : base(string.Format("The method '{0}' is undefined.", name))
        {
        }
    }

    internal class IdentifierNotSupportedException : NotSupportedException
    {
        public IdentifierNotSupportedException(string name) : base(string.Format("The identifier '{0}' is undefined.", name))
        {
        }
    }

    /// <summary>
    /// Thrown when a node has an operator text that its visitor does not handle, for example
    /// "additive: *" from the additive visitor.
    /// </summary>
    internal class InternalParseException : InvalidOperationException
    {
        public InternalParseException(string message) : base(message)
        {
        }
    }

    internal class TypeMatchException : TypeAccessException
    {
        /// <summary>
        /// Uses the FullName of both types, giving a message such as "Cannot operate between type
        /// 'System.Int32' and type 'System.String'."
        /// </summary>
        public TypeMatchException(Type left, Type right) : base(string.Format("Cannot operate between type '{0}' and type '{1}'.", left.FullName, right.FullName))
        {
        }
    }

    internal class StringInvalidOperationException : InvalidOperationException
    {
        public StringInvalidOperationException(Type leftType, Type rightType) : base(string.Format("Condition operator cannot be applied to operands of type '{0}' and '{1}''", leftType.FullName, rightType.FullName))
        {
        }
    }
}
