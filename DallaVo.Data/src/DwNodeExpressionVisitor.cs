/*
 * Base for DataWindow visitors that need provider operations beyond the shared base, exposing the
 * provider as IDwPolicyProvider.
 */
using Antlr4.Runtime.Tree;
using RalmeLia.Expressions;

namespace DallaVo.Data;

internal abstract class DwNodeExpressionVisitor<TResult, TContext> : NodeExpressionVisitor<TResult, TContext>
    where TContext : IParseTree
{
    protected readonly IDwPolicyProvider<TResult> _policyProvider;

    public DwNodeExpressionVisitor(IServiceProvider services) : base(services)
    {
        // Casting here makes a provider that lacks the DataWindow interface fail while the visitor
        // is being built, not during a visit.
        _policyProvider = (IDwPolicyProvider<TResult>)_provider;
    }
}
