/*
 * Registers everything the expression layer needs to handle DataWindow grammar for three result
 * kinds: compiled LINQ `Expression` trees, `EvaluateResult` values and `RefactorNode` trees. Each
 * public entry point first calls a base registration from the expressions library, then adds the
 * shared DataWindow node visitors, its own extra visitors and metadata providers, and finally the
 * parser, policy provider and related services for that result kind. Every registration is
 * transient. Several implementations are added under the same service type, so resolving
 * `IEnumerable<>` yields all of them in registration order, while resolving a single instance
 * yields the last one registered.
 */
using System.Linq.Expressions;
using DataWindow.Grammar.Antlr;
using Microsoft.Extensions.DependencyInjection;
using RalmeLia.Expressions;

namespace DallaVo.Data;

public static class DwExpressionsServiceCollectionExtensions
{
    /// <summary>
    /// Builds the visitor set shared by the compile, evaluate and refactor pipelines for result
    /// type `T`. The generic grammar visitors are registered first and the DataWindow-specific ones
    /// after, so an enumeration of `INodeExpressionVisitor&lt;T&gt;` lists them in that order.
    /// </summary>
    private static IServiceCollection AddDwVisitors<T>(this IServiceCollection services)
    {
        // Called as a plain static method rather than through the extension syntax; the effect is
        // the same, and its returned collection is ignored because it is the same `services`
        // instance.
        AddCommonVisitors<T>(services);

        // These visitors take only `T`. Unlike the common ones they are not paired with a parser
        // context type here.
        services.AddTransient<INodeExpressionVisitor<T>, CaseFunctionExpressionVisitor<T>>();
        services.AddTransient<INodeExpressionVisitor<T>, IfFuncExpressionVisitor<T>>();
        services.AddTransient<INodeExpressionVisitor<T>, ListExpressionVisitor<T>>();
        services.AddTransient<INodeExpressionVisitor<T>, ForQueryExpressionVisitor<T>>();
        services.AddTransient<INodeExpressionVisitor<T>, IsNullExpressionVisitor<T>>();
        services.AddTransient<INodeExpressionVisitor<T>, CommonExpressionVisitor<T>>();
        services.AddTransient<INodeExpressionVisitor<T>, DwAndorExpressionVisitor<T>>();
        services.AddTransient<INodeExpressionVisitor<T>, DwNotExpressionVisitor<T>>();
        services.AddTransient<INodeExpressionVisitor<T>, DwColumnExpressionVisitor<T>>();
        services.AddTransient<INodeExpressionVisitor<T>, DwParenthesesExpressionVisitor<T>>();
        services.AddTransient<INodeExpressionVisitor<T>, DwLiteralExpressionVisitor<T>>();
        services.AddTransient<INodeExpressionVisitor<T>, DwRelationalExpressionVisitor<T>>();
        services.AddTransient<INodeExpressionVisitor<T>, InExpressionVisitor<T>>();
        services.AddTransient<INodeExpressionVisitor<T>, LikeExpressionVisitor<T>>();
        services.AddTransient<INodeExpressionVisitor<T>, BetweenExpressionVisitor<T>>();

        return services;
    }

    /// <summary>
    /// Each registration closes a generic visitor over both `T` and the `DataWindowParser` rule
    /// context it handles. For example, `AdditiveExpressionVisitor` is bound to
    /// `Expression_additiveContext`, so these visitors reuse library logic for the DataWindow parse
    /// tree.
    /// </summary>
    private static IServiceCollection AddCommonVisitors<T>(this IServiceCollection services)
    {
        services.AddTransient<INodeExpressionVisitor<T>,
            AdditiveExpressionVisitor<T, DataWindowParser.Expression_additiveContext>>();
        services.AddTransient<INodeExpressionVisitor<T>,
            AndorExpressionVisitor<T, DataWindowParser.Expression_andorContext>>();
        services.AddTransient<INodeExpressionVisitor<T>,
            AtomExpressionVisitor<T, DataWindowParser.Expression_atomContext>>();
        services.AddTransient<INodeExpressionVisitor<T>,
            MultiplicativeExpressionVisitor<T, DataWindowParser.Expression_multiplicativeContext>>();
        services.AddTransient<INodeExpressionVisitor<T>,
            NotExpressionVisitor<T, DataWindowParser.Expression_notContext>>();
        services.AddTransient<INodeExpressionVisitor<T>,
            ParenthesesExpressionVisitor<T, DataWindowParser.Expression_parenthesesContext>>();
        services.AddTransient<INodeExpressionVisitor<T>,
            PrimaryExpressionVisitor<T, DataWindowParser.Expression_primaryContext>>();
        services.AddTransient<INodeExpressionVisitor<T>,
            RelationalExpressionVisitor<T, DataWindowParser.Expression_relationalContext>>();
        services.AddTransient<INodeExpressionVisitor<T>,
            IdentifierExpressionVisitor<T, DataWindowParser.IdentifierContext>>();
        services.AddTransient<INodeExpressionVisitor<T>, NewExpressionVisitor<T, DataWindowParser.Expression_newContext>>();
        services.AddTransient<INodeExpressionVisitor<T>,
            TernaryExpressionVisitor<T, DataWindowParser.Expression_ternaryContext>>();
        services.AddTransient<INodeExpressionVisitor<T>,
            UnitaryExpressionVisitor<T, DataWindowParser.Expression_unitaryContext>>();
        services.AddTransient<INodeExpressionVisitor<T>,
            CaretExpressionVisitor<T, DataWindowParser.Expression_caretContext>>();
        services.AddTransient<INodeExpressionVisitor<T>,
            OtherFunctionExpressionVisitor<T, DataWindowParser.Expression_other_functionContext>>();

        return services;
    }

    /// <summary>
    /// Public entry point for compiling DataWindow expressions into
    /// `System.Linq.Expressions.Expression` trees.
    /// </summary>
    public static IServiceCollection AddDwCompileExpression(this IServiceCollection services)
    {
        // The chain works because each private helper returns the same `services` instance. The
        // library base is added before the DataWindow visitors and providers, so those appear
        // after the library's own registrations.
        services.AddCompileExpression()
            .AddDwCompileVisitors()
            .AddDwCompileMetadataProviders();

        // The parser, policy provider and nested-parse provider are added after the chain, so they
        // come after any same-typed registrations made by `AddCompileExpression`.
        services.AddTransient<ICompileExpressionParser, DwCompileExpressionParser>();
        services.AddTransient<IPolicyProvider<Expression>, DwCompilePolicyProvider>();
        services.AddTransient<INestParseProvider<Expression>, DwCompileNestParseProvider>();

        return services;
    }

    /// <summary>
    /// Adds the shared DataWindow visitors closed over `Expression`, then three compile-specific
    /// visitors that come after them in enumeration order.
    /// </summary>
    private static IServiceCollection AddDwCompileVisitors(this IServiceCollection services)
    {
        services.AddDwVisitors<Expression>();

        // `ForQueryExpressionVisitor<Expression>` is already registered by `AddDwVisitors`.
        // `CompileForQueryExpressionVisitor` is added alongside it, not in its place.
        services.AddTransient<INodeExpressionVisitor<Expression>, CompileOtherExpressionVisitor>();
        services.AddTransient<INodeExpressionVisitor<Expression>, CompileForQueryExpressionVisitor>();
        services
            .AddTransient<INodeExpressionVisitor<Expression>,
                CompileNewExpressionVisitor<DataWindowParser.Expression_newContext>>();

        return services;
    }

    /// <summary>
    /// Registers five `IMetadataProvider&lt;Expression&gt;` implementations: group, method,
    /// parameter, property and variable.
    /// </summary>
    private static IServiceCollection AddDwCompileMetadataProviders(this IServiceCollection services)
    {
        services.AddTransient<IMetadataProvider<Expression>, DwCompileGroupProvider>();
        services.AddTransient<IMetadataProvider<Expression>, DwCompileMethodProvider>();
        services.AddTransient<IMetadataProvider<Expression>, DwCompileParameterProvider>();
        services.AddTransient<IMetadataProvider<Expression>, DwCompilePropertyProvider>();
        services.AddTransient<IMetadataProvider<Expression>, DwCompileVariableProvider>();

        return services;
    }

    /// <summary>
    /// Mirrors `AddDwCompileExpression` for `EvaluateResult`, using the library's evaluate base and
    /// the evaluate-specific parser, policy and nested-parse providers.
    /// </summary>
    public static IServiceCollection AddDwEvaluateExpression(this IServiceCollection services)
    {
        services.AddEvaluateExpression()
            .AddDwEvaluateVisitors()
            .AddDwEvaluateMetadataProviders();

        services.AddTransient<IEvaluateExpressionParser, DwEvaluateExpressionParser>();
        services.AddTransient<IPolicyProvider<EvaluateResult>, DwEvaluatePolicyProvider>();
        services.AddTransient<INestParseProvider<EvaluateResult>, DwEvaluateNestParseProvider>();

        return services;
    }

    /// <summary>
    /// Same shape as the compile visitors: the shared DataWindow set closed over `EvaluateResult`,
    /// followed by three evaluate-specific visitors.
    /// </summary>
    private static IServiceCollection AddDwEvaluateVisitors(this IServiceCollection services)
    {
        services.AddDwVisitors<EvaluateResult>();

        services.AddTransient<INodeExpressionVisitor<EvaluateResult>, EvaluateOtherExpressionVisitor>();
        services.AddTransient<INodeExpressionVisitor<EvaluateResult>, EvaluateForQueryExpressionVisitor>();
        services
            .AddTransient<INodeExpressionVisitor<EvaluateResult>,
                EvaluateNewExpressionVisitor<DataWindowParser.Expression_newContext>>();

        return services;
    }

    /// <summary>
    /// Only property, method and parameter providers are registered here. The compile side's group
    /// and variable providers have no evaluate counterpart in this method.
    /// </summary>
    private static IServiceCollection AddDwEvaluateMetadataProviders(this IServiceCollection services)
    {
        services.AddTransient<IMetadataProvider<EvaluateResult>, DwEvalPropertyProvider>();
        services.AddTransient<IMetadataProvider<EvaluateResult>, DwEvalMethodProvider>();
        services.AddTransient<IMetadataProvider<EvaluateResult>, DwEvalParameterProvider>();
           
        return services;
    }

    /// <summary>
    /// Unlike the other two entry points, this starts from the generic
    /// `AddExpressionCore&lt;RefactorNode&gt;` and registers its own
    /// `IMetadataManager&lt;RefactorNode&gt;` here.
    /// </summary>
    public static IServiceCollection AddRefactorExpression(this IServiceCollection services)
    {
        services.AddExpressionCore<RefactorNode>()
            .AddRefactorVisitors()
            .AddRefactorMetadataProviders();

        services.AddTransient<IRefactorExpressionParser, RefactorExpressionParser>();
        services.AddTransient<IMetadataManager<RefactorNode>, RefactorMetadataManager>();
        services.AddTransient<IPolicyProvider<RefactorNode>, RefactorPolicyProvider>();
        // Registered under its concrete type, so consumers must request `RefactorMethodMatcher`
        // itself, not an interface.
        services.AddTransient<RefactorMethodMatcher>();

        return services;
    }

    /// <summary>
    /// Adds the shared visitors closed over `RefactorNode`, then refactor-specific for-query,
    /// case-function and other-function visitors after them.
    /// </summary>
    private static IServiceCollection AddRefactorVisitors(this IServiceCollection services)
    {
        services.AddDwVisitors<RefactorNode>();

        services.AddTransient<INodeExpressionVisitor<RefactorNode>, RefactorForQueryExpressionVisitor>();
        services.AddTransient<INodeExpressionVisitor<RefactorNode>, RefactorCaseFunctionExpressionVisitor>();
        services.AddTransient<INodeExpressionVisitor<RefactorNode>, RefactorOtherFunctionExpressionVisitor>();

        return services;
    }
    
    /// <summary>
    /// Registers the method, property and parameter providers for refactoring.
    /// </summary>
    private static IServiceCollection AddRefactorMetadataProviders(this IServiceCollection services)
    {
        services.AddTransient<IMetadataProvider<RefactorNode>, RefactorMethodProvider>();
        services.AddTransient<IMetadataProvider<RefactorNode>, RefactorPropertyProvider>();
        services.AddTransient<IMetadataProvider<RefactorNode>, RefactorParameterProvider>();

        return services;
    }
}
