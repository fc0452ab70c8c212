/*
 * User-facing error message formats. {0} and {1} are composite-format placeholders: TYPE_NOTMATCH
 * and CONDITION_TYPEERROR take two type names, and the others take one name.
 */
namespace RalmeLia.Expressions
{
    internal class Resources
    {
        public const string TYPE_NOTMATCH = "Cannot operate between type '{0}' and type '{1}'.";
        public const string METHOD_NOTSUPPORED = "The method '{0}' is undefined.";
        public const string IDENTIFIER_NOTSUPPORED = "The identifier '{0}' is undefined.";
        public const string NEWEXPRESSIONERROR = "You must inject precompiled code on a new expression before parsing it.";
        public const string CONDITION_TYPEERROR = "Condition operator cannot be applied to operands of type '{0}' and '{1}''";
        public const string METHOD_EXISTS = "The method '{0}' already exists.";

    }
}
