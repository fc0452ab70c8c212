/*
 * Compiles an expression string into a LambdaDelegate for later invocation.
 */
using RalmeLia.Expressions;

namespace RalmeLia.Data;

public interface ICompilable
{
    LambdaDelegate Compile(string expression);
}
