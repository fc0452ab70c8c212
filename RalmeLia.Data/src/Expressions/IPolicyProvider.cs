/*
 * Declares the operations used to build results of type T from expression parts: arithmetic,
 * comparison, logical and conditional forms, constants, lists, identifiers and method calls.
 */
namespace RalmeLia.Expressions
{
    using Antlr4.Runtime.Tree;
    using System.Collections.Generic;

#pragma warning disable CS1591
    internal interface IPolicyProvider<T>
    {
        /// <summary>
        /// SupportShortCircuit says whether short-circuiting applies, and ShortCircuit(test)
        /// decides it for one test value.
        /// </summary>
        bool SupportShortCircuit { get; }
        INestParseProvider<T> NestParser { get; }
        T Addition(T left, T right, ParserOptions<T> options);
        T Subtraction(T left, T right, ParserOptions<T> options);
        T Multiply(T left, T right, ParserOptions<T> options);
        T Division(T left, T right, ParserOptions<T> options);
        T Modulus(T left, T right, ParserOptions<T> options);
        T Caret(T left, T right, ParserOptions<T> options);
        /// <summary>
        /// Not and Negative are the two unary operations.
        /// </summary>
        T Not(T body);
        T Negative(T body);
        /// <summary>
        /// And and Or take no options, whereas AndAlso and OrElse take ParserOptions, as the
        /// arithmetic and comparison members do.
        /// </summary>
        T And(T left, T right);
        T Or(T left, T right);
        T Condition(T test, T ifTrue, T ifFalse);
        T List(IEnumerable<T> args);
        /// <summary>
        /// The second Constant overload names the target System.Type explicitly.
        /// </summary>
        T Constant(object value);
        T Constant(object value, System.Type type);
        T Equal(T left, T right, ParserOptions<T> options);
        T NotEqual(T left, T right, ParserOptions<T> options);
        T LessThan(T left, T right, ParserOptions<T> options);
        T GreaterThan(T left, T right, ParserOptions<T> options);
        T LessThanOrEqual(T left, T right, ParserOptions<T> options);
        T GreaterThanOrEqual(T left, T right, ParserOptions<T> options);
        T AndAlso(T left, T right, ParserOptions<T> options);
        T OrElse(T left, T right, ParserOptions<T> options);

        bool ShortCircuit(T test);
        T Identifier(string identifier, ParserOptions<T> options);

        /// <summary>
        /// TryInvokeMethod follows the Try pattern: the bool reports success, and result carries
        /// the value.
        /// </summary>
        bool TryInvokeMethod(string name, T args, ParserOptions<T> options, out T result);
    }
#pragma warning restore CS1591
}
