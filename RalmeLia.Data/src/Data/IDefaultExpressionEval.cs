/*
 * Evaluates an expression against a model or from parser options, and compiles expressions through
 * ICompilable.
 */
using Antlr4.Runtime;
using Common.Grammar.Antlr;
using RalmeLia.Expressions;

namespace RalmeLia.Data;

public interface IDefaultExpressionEval : ICompilable
{
    object Evaluate(string expression, object model);

    object Evaluate(EvaluateParserOptions options);
}
