/*
 * Rewrites DataWindow expression text into refactored text and reports index usage as failures.
 * RefactorExpressionParser takes the cached parse tree from DwParserBase and runs the RefactorNode
 * visitor resolved from the provider. GetResult then turns the flags and method-index entries left
 * on RefactorParserOptions into failure messages. BranchIndexSynchronizer adjusts if and case
 * branch results by subtracting one from branches not yet marked as indexes. The method meta
 * parser and matcher adapt reflected methods to RefactorNode arguments, reading the DwIndex and
 * DwReturnIndex attributes and passing arguments through without any type conversion.
 */
using System;
using RalmeLia.Commons;
using RalmeLia.Data;
using RalmeLia.Expressions;
using Microsoft.Extensions.DependencyInjection;
using System.Linq;
using System.Collections.Generic;
using System.Reflection;
using DataWindow.Grammar.Antlr;
using Antlr4.Runtime.Tree;
using Antlr4.Runtime;
using DallaVo.Data.Properties;

namespace DallaVo.Data
{
    class BranchIndexSynchronizer
    {
        /// <summary>
        /// For if and case nodes, every branch result, including Else, is routed through worker.
        /// Arithmetic, unary and bracket nodes only recurse into children flagged
        /// UnkownBranchInIndex, and any other node type is left unchanged.
        /// </summary>
        public void Synchronize(RefactorNode node)
        {
            // Leaf nodes have no branches or children to adjust.
            if (IsLeafNode(node))
                return;
            if (node is RefactorIfNode ifNode)
            {
                ifNode.IfTrue = worker(ifNode.IfTrue);
                ifNode.IfFalse = worker(ifNode.IfFalse);
            }
            else if (node is RefactorCaseNode caseNode)
            {
                for (int i = 0; i < caseNode.WhenThens.Count; i++)
                {
                    var (whenValue, thenValue) = caseNode.WhenThens[i];
                    // The tuple is rebuilt and stored back at the same position, so the when
                    // values stay untouched and only the then value is adjusted.
                    caseNode.WhenThens[i] = (whenValue, worker(thenValue));
                }

                caseNode.Else = worker(caseNode.Else);
            }
            else if (node is RefactorArithmeticNode aritNode)
            {
                if (aritNode.LeftNode != null &&
                    aritNode.LeftNode.UnkownBranchInIndex)
                    Synchronize(aritNode.LeftNode);

                if (aritNode.RightNode != null &&
                    aritNode.RightNode.UnkownBranchInIndex)
                    Synchronize(aritNode.RightNode);
            }
            else if (node is RefactorPreUnaryNode preNode)
            {
                if (preNode.Value != null &&
                   preNode.Value.UnkownBranchInIndex)
                    Synchronize(preNode.Value);
            }
            else if (node is RefactorBracketNode bracketNode)
            {
                if (bracketNode.Value != null &&
                 bracketNode.Value.UnkownBranchInIndex)
                    Synchronize(bracketNode.Value);
            }
            // Returns null unchanged, replaces a branch lacking HasIndex with its minus-one form,
            // and recurses into indexed branches whose own index source is still unknown.
            RefactorNode worker(RefactorNode refactor)
            {
                if (refactor == null) return refactor;
                if (!refactor.HasIndex)
                    return MinusOne(refactor);

                if (refactor.HasIndex && refactor.UnkownBranchInIndex)
                    Synchronize(refactor);

                return refactor;
            }
        }

        /// <summary>
        /// Folds integer constants directly, so a constant "5" becomes constant 4 with the node's
        /// type. Any other node is wrapped as the raw text of an arithmetic node subtracting 1.
        /// Both results get HasIndex set, so worker never decrements the same branch twice on a
        /// later pass.
        /// </summary>
        public RefactorNode MinusOne(RefactorNode node)
        {
            RefactorNode refactor = null;
            //int
            if (node is RefactorConstNode constNode
                && int.TryParse(constNode.Text, out int value))
            {
                refactor = RefactorNode.Constant(value - 1, node.Type);
                refactor.HasIndex = true;
                return refactor;
            }

            var one = RefactorNode.Constant(1, typeof(int));
            var arith = RefactorNode.Arithmetic("-", node, one, node.Type);
            refactor = RefactorNode.Raw(arith.Text, arith.Type);
            refactor.HasIndex = true;
            return refactor;
        }

        /// <summary>
        /// These node types are treated as having no branches that need synchronizing.
        /// </summary>
        private bool IsLeafNode(RefactorNode node)
        {
            return node is RefactorRawNode ||
                node is RefactorConstNode ||
                 node is RefactorMethodNode ||
                 node is RefactorSqlSyntaxNode ||
                 node is RefactorForQueryNode ||
                 node is RefactorUnkownNode ||
                 node is RefactorRelationNode;
               
        }
    }

    class RefactorExpressionParser : DwParserBase, IRefactorExpressionParser
    {
        readonly IDwMeta _dwMeta;
        readonly IExpressionVisitor<RefactorNode> _visitor;
        public RefactorExpressionParser(IServiceProvider provider, IDwMeta dwMeta) : base(provider)
        {
            _dwMeta = dwMeta;
            _visitor = provider.GetService<IExpressionVisitor<RefactorNode>>();
        }
        /// <summary>
        /// If the visitor yields null or null text, the original expression is reported. Any
        /// exception from lexing, parsing or visiting becomes a Failed result carrying the original
        /// expression and a formatted message instead of propagating.
        /// </summary>
        public RefactorResult Parse(RefactorParserOptions options)
        {
            try
            {
                var context = this.GetContext(options.Expression);
                var result = _visitor.Visit(context, options);
                string expression = result?.Text ?? options.Expression;
                return GetResult(expression, options);
            }
            catch (Exception ex)
            {
                string msg = string.Format(Resource.DWEXPR_PARSE_ERROR, options.Expression, ex.Message);
                return RefactorResult.Failed(options.Expression, msg);
            }
        }

        /// <summary>
        /// Builds options bound to this parser's meta with no custom data.
        /// </summary>
        public RefactorResult Parse(string expression)
        {
            var op = new RefactorParserOptions(expression, _dwMeta, null);
            return Parse(op);
        }

        /// <summary>
        /// Collects messages in a case-insensitive set, so repeated method and parameter pairs
        /// produce one message. For example, the entry ("Mid", 0) is reported as parameter 1 of
        /// Mid, because the zero-based index is shifted by one. Any message makes the result
        /// Failed, and the rewritten expression text is still carried along with it.
        /// </summary>
        RefactorResult GetResult(string expression , RefactorParserOptions options)
        {
            HashSet<string> list = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

            if (options.IndexOperatored)
                list.Add(Resource.DWEXPR_INDEXOPERATORED);

            if (options.IndexByCondition)
                list.Add(Resource.DWEXPR_INDEXBYCONDITION);
            
            foreach (var (method, paramIndex) in options.MethodIndexParams)
            {
                string msg = string.Format(
                    Resource.DWEXPR_METHODINDEXPARAMS
                    , paramIndex + 1
                    , method);

                if (!list.Contains(msg))
                    list.Add(msg);
            }

            if (list.Count > 0)
                return RefactorResult.Failed(expression, list.ToList());

            return RefactorResult.OK(expression);
        }
    }

    /// <summary>
    /// The private constructor allows only the shared Current instance, which has one provider
    /// holding the refactor services. Each GetParser call creates a new parser bound to the given
    /// meta.
    /// </summary>
    class RefactorExpressionParserFactory
    {
        public static readonly RefactorExpressionParserFactory Current = new RefactorExpressionParserFactory();
        readonly IServiceProvider _provider;
        RefactorExpressionParserFactory()
        {
            var services = new ServiceCollection()
              .AddRefactorExpression();
            _provider = services.BuildServiceProvider();
        }

        public IRefactorExpressionParser GetParser(IDwMeta dwMeta)
        {
            return new RefactorExpressionParser(_provider, dwMeta);
        }
    }

    /// <summary>
    /// Matches call arguments without converting anything, because arguments pass through unchanged
    /// and their types come straight from the nodes.
    /// </summary>
    class RefactorMethodMatcher : MethodMatcher<RefactorNode, System.Reflection.ParameterInfo>
    {
        protected readonly IMetadataManager<RefactorNode> _metadatas;
      
        public RefactorMethodMatcher(IMetadataManager<RefactorNode> metadatas)
        {
            _metadatas = metadatas;
        }

        /// <summary>
        /// A missing optional argument yields a null node rather than a default-value node.
        /// </summary>
        protected override RefactorNode CreateDefault(Type type, object defaultValue)
            => null;

        /// <summary>
        /// Variable arguments are gathered into a single list node.
        /// </summary>
        protected override RefactorNode CreateParams(Type type, List<RefactorNode> initializers)
            => RefactorNode.List(initializers.ToArray());

        protected override RefactorNode ConvertType(RefactorNode argExpr, Type type)
            => argExpr;

        protected override RefactorNode CharToString(RefactorNode argExpr)
            => argExpr;

        protected override Type GetArgExprType(RefactorNode argExpr)
            => argExpr.Type;

        protected override Type GetParamExprType(System.Reflection.ParameterInfo paramExpr)
            => paramExpr.ParameterType;

        /// <summary>
        /// Only interface-typed parameters can be filled implicitly, and only from parameter
        /// metadata registered for that interface type in the options. Every other parameter fails
        /// to match here.
        /// </summary>
        protected override bool MatchDefaultParameter(ParserOptions<RefactorNode> options, System.Reflection.ParameterInfo paramExpr, out RefactorNode outExp)
        {
            if (paramExpr.ParameterType.IsInterface)
            {
                if (_metadatas.TryGetMetadata
                    (MetadataType.Parameter, paramExpr.ParameterType, options, out var m))
                {
                    if (m is ParameterMetadata<RefactorNode> pmeta)
                    {
                        outExp = pmeta.Value;
                        return true;
                    }
                }

                outExp = null;
                return false;
            }

            outExp = null;
            return false;
        }
    }

    class RefactorMethodMetaParser : MethodMetaParser<RefactorNode, System.Reflection.ParameterInfo>
    {
        public static readonly RefactorMethodMetaParser Instance = new RefactorMethodMetaParser();
        /// <summary>
        /// Hides the base method and wraps each base metadata entry in RefactorMethodMetadata under
        /// the same key.
        /// </summary>
        public new IDictionary<string, RefactorMethodMetadata> GetMethodMeta(Type type, object instance = null)
        {
            var source = base.GetMethodMeta(type, instance);
            return source
                .ToDictionary(x => x.Key, x => new RefactorMethodMetadata(x.Value));
        }

        protected override MethodDataInfo<RefactorNode, System.Reflection.ParameterInfo> GenerateMethod
            (System.Reflection.MethodInfo method
            , List<MethodParamInfo<System.Reflection.ParameterInfo>> paramInfos
            , int variableParamIndex
            , int optionalParamIndex)
        {
            // The cast expects each entry to be a RefactorMethodParamInfo, as GenerateParam
            // creates, and any other type would throw InvalidCastException.
            var paras = paramInfos
                .Select(x => (RefactorMethodParamInfo)x)
                .ToList();

            // A DwReturnIndex attribute on the return value marks the method's result as an index.
            bool hasReturnIndex = method.ReturnParameter.GetCustomAttribute<DwReturnIndexAttribute>() != null;

            return new RefactorMethodDataInfo(
                method.Name,
                paras,
                method.ReturnType,
                hasReturnIndex,
                variableParamIndex,
                optionalParamIndex);
        }

        protected override MethodParamInfo<System.Reflection.ParameterInfo> GenerateParam(System.Reflection.ParameterInfo parameter, bool isNotNull)
        {
            // A DwIndex attribute on a parameter marks that argument as an index.
            var hasIndex = parameter.GetCustomAttribute<DwIndexAttribute>() != null;
            return new RefactorMethodParamInfo(parameter.Name,
                  parameter, parameter.ParameterType, isNotNull, hasIndex, parameter.IsOptional, parameter.DefaultValue);
        }
    }

    /// <summary>
    /// Holds the state of one refactor pass, and its metadata collection is created fresh for each
    /// instance.
    /// </summary>
    class RefactorParserOptions : ParserOptions<RefactorNode>
    {
        internal bool IndexOperatored { get; set; }

        internal bool IndexByCondition { get; set; }
        
        /// <summary>
        /// Each entry pairs a method name with a zero-based parameter index, which GetResult
        /// reports one-based.
        /// </summary>
        internal IList<(string method , int index)> MethodIndexParams { get; }

        public RefactorParserOptions(string expression, object dataSource , object customData = null)
            : base(expression, DwSourceKind.Dw, dataSource, new RefactorMetadataCollection(), customData)
        {
            MethodIndexParams = new List<(string, int)>();
        }
    }

    
}
