/*
 * Holds a parsed LambdaExpression and compiles it into a LambdaDelegate that takes any number of
 * object arguments.
 */
namespace RalmeLia.Expressions
{
    using System.Linq.Expressions;

#pragma warning disable CS1591
    public interface ICompileScript
    {
        LambdaExpression Lambda { get; }

        LambdaDelegate Compile();
    }
#pragma warning restore CS1591
}
