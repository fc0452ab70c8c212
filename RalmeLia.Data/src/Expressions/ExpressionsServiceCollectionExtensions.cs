/*
 * Registers two expression pipelines over the shared ANTLR grammar: evaluate mode, which computes
 * EvaluateResult values directly, and compile mode, which builds System.Linq.Expressions trees.
 * Both start with AddExpressionCore, which adds logging, a cache provider and the root visitor.
 * Each then adds node visitors tied to grammar context types, its metadata providers, method
 * matcher, parser, policy provider, metadata manager and nested-parse provider. Every registration
 * is transient, so each resolution builds new instances.
 */
using Antlr4.Runtime.Tree;
using Microsoft.Extensions.DependencyInjection;
using System.Linq.Expressions;
using static Common.Grammar.Antlr.CommonParser;

namespace RalmeLia.Expressions
{
    public static class ExpressionsServiceCollectionExtensions
    {
        /// <summary>
        /// Plain AddTransient does not skip existing entries, so calling this twice registers
        /// everything again. Resolving a single service then returns the last registration.
        /// </summary>
        public static IServiceCollection AddEvaluateExpression(this IServiceCollection services)
        {
            return services.AddExpressionCore<EvaluateResult>()
                .AddEvaluateVisitors()
                .AddEvaluateMetadataProviders()
                .AddTransient<EvaluateMethodMatcher>()
                .AddTransient<IEvaluateExpressionParser, EvaluateExpressionParser>()
                .AddTransient<IPolicyProvider<EvaluateResult>, EvaluatePolicyProvider>()
                .AddTransient<IMetadataManager<EvaluateResult>, EvaluateMetadataManager>()
                .AddTransient<INestParseProvider<EvaluateResult>, EvaluateNestParseProvider>();
        }

        private static IServiceCollection AddEvaluateVisitors(this IServiceCollection services)
        {
            // The evaluate-specific new-expression visitor is added after the shared set, so it is
            // the last INodeExpressionVisitor<EvaluateResult> registration. A single GetService
            // returns it, while resolving the enumerable yields all visitors in registration
            // order.
            return services.AddVisitors<EvaluateResult>()
                .AddTransient<INodeExpressionVisitor<EvaluateResult>, EvaluateNewExpressionVisitor<Expression_newContext>>();
        }

        private static IServiceCollection AddEvaluateMetadataProviders(this IServiceCollection services)
        {
            return services.AddTransient<IMetadataProvider<EvaluateResult>, DefaultEvaluateMethodProvider>()
                .AddTransient<IMetadataProvider<EvaluateResult>, DefaultEvaluatePropertyProvider>();
        }

        public static IServiceCollection AddCompileExpression(this IServiceCollection services)
        {
            // This call is not chained into the return because AddCompileMetadataProviders returns
            // void. The same collection carries on below.
            services.AddExpressionCore<Expression>()
                .AddCompileVisitors()
                .AddCompileMetadataProviders();

            return services.AddTransient<CompileMethodMatcher>()
                .AddTransient<ICompileExpressionParser, CompileExpressionParser>()
                .AddTransient<IPolicyProvider<Expression>, CompilePolicyProvider>()
                .AddTransient<IMetadataManager<Expression>, CompileMetadataManager>()
                .AddTransient<INestParseProvider<Expression>, CompileNestParseProvider>();
        }

        private static IServiceCollection AddCompileVisitors(this IServiceCollection services)
        {
            return services.AddVisitors<Expression>()
                .AddTransient<INodeExpressionVisitor<Expression>, CompileNewExpressionVisitor<Expression_newContext>>();
        }

        private static void AddCompileMetadataProviders(this IServiceCollection services)
        {
            // Compile mode registers only a property provider, so unlike evaluate mode it adds no
            // method metadata provider.
            services.AddTransient<IMetadataProvider<Expression>, DefaultCompilePropertyProvider>();
        }

        internal static IServiceCollection AddExpressionCore<T>(this IServiceCollection services)
        {
            // AddLogging makes ILogger<T> resolvable, which the constructor of
            // EvaluateMetadataManager needs.
            return services.AddLogging()
                .AddTransient<ICacheProvider, CacheProvider>()
                .AddTransient<IExpressionVisitor<T>, ExpressionVisitor<T>>();
        }

        private static IServiceCollection AddVisitors<T>(this IServiceCollection services)
        {
            // Each visitor is closed over the result type and the parse-tree context class it
            // handles, so the same visitor classes serve both EvaluateResult and Expression.
            return services.AddTransient<INodeExpressionVisitor<T>, AdditiveExpressionVisitor<T, Expression_additiveContext>>()
                .AddTransient<INodeExpressionVisitor<T>, AndorExpressionVisitor<T, Expression_andorContext>>()
                .AddTransient<INodeExpressionVisitor<T>, AtomExpressionVisitor<T, Expression_atomContext>>()
                .AddTransient<INodeExpressionVisitor<T>, LiteralExpressionVisitor<T, LiteralContext>>()
                .AddTransient<INodeExpressionVisitor<T>, MultiplicativeExpressionVisitor<T, Expression_multiplicativeContext>>()
                .AddTransient<INodeExpressionVisitor<T>, NotExpressionVisitor<T, Expression_notContext>>()
                .AddTransient<INodeExpressionVisitor<T>, ParenthesesExpressionVisitor<T, Expression_parenthesesContext>>()
                .AddTransient<INodeExpressionVisitor<T>, PrimaryExpressionVisitor<T, Expression_primaryContext>>()
                .AddTransient<INodeExpressionVisitor<T>, RelationalExpressionVisitor<T, Expression_relationalContext>>()
                .AddTransient<INodeExpressionVisitor<T>, IdentifierExpressionVisitor<T, IdentifierContext>>()
                .AddTransient<INodeExpressionVisitor<T>, TerminalExpressionVisitor<T, ITerminalNode>>()
                .AddTransient<INodeExpressionVisitor<T>, NewExpressionVisitor<T, Expression_newContext>>()
                .AddTransient<INodeExpressionVisitor<T>, TernaryExpressionVisitor<T, Expression_ternaryContext>>()
                .AddTransient<INodeExpressionVisitor<T>, UnitaryExpressionVisitor<T, Expression_unitaryContext>>()
                .AddTransient<INodeExpressionVisitor<T>, OtherFunctionExpressionVisitor<T, Expression_other_functionContext>>()
                .AddTransient<INodeExpressionVisitor<T>, ListExpressionVisitor<T, Expression_listContext>>()
                .AddTransient<INodeExpressionVisitor<T>, CaretExpressionVisitor<T, Expression_caretContext>>()
                .AddTransient<INodeExpressionVisitor<T>, NewExpressionVisitor<T, Expression_newContext>>();
        }
    }
}
