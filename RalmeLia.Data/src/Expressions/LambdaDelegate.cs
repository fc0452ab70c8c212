/*
 * Delegate type for compiled lambdas: it takes a params array of objects and returns an object.
 */
namespace RalmeLia.Expressions
{
#pragma warning disable CS1591
    public delegate object LambdaDelegate(params object[] args);
#pragma warning restore CS1591
}
