/*
 * Resolves group-level metadata for Dw compiles. A level key selects a group from the IDwMeta data
 * source, and a string is built from that group's By expressions. That string is compiled once
 * through the cache into a lambda whose result is boxed to object. On every call, cache hit or
 * not, the parameters recorded by the cached compile are copied into the caller's options, so the
 * caller always registers what the group lambda needs.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using RalmeLia.Commons;
using RalmeLia.Expressions;
using Microsoft.Extensions.DependencyInjection;

namespace DallaVo.Data
{
    internal class DwCompileGroupProvider : DwCompileMetadataProvider
    {
        private readonly IServiceProvider _services;
        private readonly CacheCollection<string, GroupExpression> _groups;

        public DwCompileGroupProvider(IServiceProvider services)
        {
            _services = services;
            _groups = new(services.GetService<ICacheProvider>(), "DW_PREFIXCOMPILE_GROUP", x => x);
        }

        public override MetadataType Type => MetadataType.Group;

        public override bool TryGet(object key, CompileParserOptions options, out Metadata<Expression> metadata)
        {
            metadata = null;
            // The key is unboxed to int, so a key of any other type throws InvalidCastException.
            var level = (int)key;
            // Without an IDwMeta data source there are no groups to search, so the lookup reports
            // failure.
            if (options.DataSource is not IDwMeta dwMeta)
                return false;

            var group = dwMeta.Groups.FirstOrDefault(m => m.Level == level);
            if (group == null)
                return false;

            // The string built here is also the cache key, so groups whose By expressions produce
            // the same string share one compiled lambda.
            var expression = RalmeLia.Expressions.Extensions.GetNewStr(group.By.Select(x => x.Expression));
            var val = _groups.GetOrSet(expression, () =>
            {
                // The compile runs on new options, so the cached result records only the group's
                // own used parameters and not the caller's.
                var cloneOptions = GroupExpression.CopyOptions(expression, options);
                var scoipt = _services
                    .GetService<ICompileExpressionParser>()
                    .Parse(cloneOptions);
                var lambda = scoipt.Lambda;

                if (cloneOptions.SubModelParameter == null)
                {
                    // 填补无行号的不足
                    cloneOptions.AddUsedParameter(DwCompileParserUtils.Row, true);
                }
                // 转object
                lambda = Expression.Lambda(Expression.Convert(lambda.Body, typeof(object)), lambda.Parameters);

                return new GroupExpression(lambda, cloneOptions);
            });
            var opt = val.Options;
            // Replays each used parameter of the cached compile into the caller's options,
            // flagging the one that equals the cached sub-model parameter.
            foreach (var item in opt.UsedParameters)
            {
                options.AddUsedParameter(item, item == opt.SubModelParameter);
            }
            metadata = new GroupMetadata<Expression>(level, val.Lambda);
            return true;
        }

        /// <summary>
        /// Pairs a compiled group lambda with the options it was compiled under, which carry its
        /// used parameters.
        /// </summary>
        class GroupExpression
        {
            public GroupExpression(LambdaExpression lambda, CompileParserOptions options)
            {
                Lambda = lambda;
                Options = options;
            }

            public LambdaExpression Lambda { get; }

            public CompileParserOptions Options { get; }

            /// <summary>
            /// Only the new expression text, source kind, declared type, data source and custom
            /// data are passed on to the new options.
            /// </summary>
            public static CompileParserOptions CopyOptions(string expression, CompileParserOptions options)
            {
                return new CompileParserOptions(
                    expression,
                    options.SourceKind,
                    options.DeclaredType,
                    options.DataSource,
                    options.CustomData);
            }
        }
    }
}
