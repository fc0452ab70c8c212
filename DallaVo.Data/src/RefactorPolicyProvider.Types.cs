/*
 * Acts as the parser's policy so that each parse callback builds a RefactorNode tree instead of
 * computing a value. Arithmetic, relational and condition callbacks first record in
 * RefactorParserOptions whether index-bearing nodes took part, then build a node whose type comes
 * from RefactorTypeSynchronizer. Identifiers resolve through the metadata manager, first as
 * properties and then as parameters. Method calls are matched against overloads by
 * RefactorMethodMatcher, and arguments in index positions are reconciled by
 * BranchIndexSynchronizer. The short-circuit entry points throw, consistent with
 * SupportShortCircuit being false.
 */
using Microsoft.Extensions.DependencyInjection;
using RalmeLia.Expressions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;

namespace DallaVo.Data
{
    internal class RefactorPolicyProvider : IDwPolicyProvider<RefactorNode>
    {
        private readonly RefactorMethodMatcher _matcher;
        private readonly RefactorTypeSynchronizer _typeSync;
        private readonly BranchIndexSynchronizer _synchronizer;
        private readonly IMetadataManager<RefactorNode> _metadatas;

        /// <summary>
        /// With this false, ShortCircuit, And, Or and the two-argument Case below throw
        /// InvalidOperationException if they are ever called.
        /// </summary>
        public bool SupportShortCircuit => false;
        public INestParseProvider<RefactorNode> NestParser { get; }


        public RefactorPolicyProvider(IServiceProvider services)
        {
            _typeSync = new RefactorTypeSynchronizer();
            _synchronizer = new BranchIndexSynchronizer();
            // GetService returns null when no registration exists, and the matcher and metadata
            // manager are dereferenced later without checks.
            _matcher = services.GetService<RefactorMethodMatcher>();
            _metadatas = services.GetService<IMetadataManager<RefactorNode>>();
            NestParser = new NestParseProvider<RefactorNode>(services);
        }

        public RefactorNode Addition(RefactorNode left, RefactorNode right, ParserOptions<RefactorNode> options)
        {
            // Addition and subtraction use both set to true, so IndexOperatored is raised only
            // when both operands carry an index.
            CheckIndexOperatored(left, right, options);
            return ArithmeticOperator("+", left, right, null, options);
        }

        public RefactorNode Subtraction(RefactorNode left, RefactorNode right, ParserOptions<RefactorNode> options)
        {
            CheckIndexOperatored(left, right, options);
            return ArithmeticOperator("-", left, right, null, options);
        }

        public RefactorNode Multiply(RefactorNode left, RefactorNode right, ParserOptions<RefactorNode> options)
        {
            // Multiply, modulus, division and caret pass false, so a single index-bearing operand
            // is enough to raise IndexOperatored.
            CheckIndexOperatored(left, right, options, false);
            return ArithmeticOperator("*", left, right, null, options);
        }

        public RefactorNode Modulus(RefactorNode left, RefactorNode right, ParserOptions<RefactorNode> options)
        {
            CheckIndexOperatored(left, right, options, false);
            return ArithmeticOperator("%", left, right, null, options);
        }

        public RefactorNode Division(RefactorNode left, RefactorNode right, ParserOptions<RefactorNode> options)
        {
            CheckIndexOperatored(left, right, options, false);
            return ArithmeticOperator("/", left, right, null, options);
        }

        public RefactorNode Caret(RefactorNode left, RefactorNode right, ParserOptions<RefactorNode> options)
        {
            CheckIndexOperatored(left, right, options, false);
            // No options are passed here, so GetPriorityType cannot replace object-typed operands
            // using StatementTypes.
            return ArithmeticOperator("^", left, right);
        }

        public RefactorNode Negative(RefactorNode body)
        {
            // The unary node keeps the operand's type; NOT x is typed as x, not as bool.
            return UnaryOperator("-", body);
        }

        public RefactorNode Not(RefactorNode body)
        {
            return UnaryOperator("NOT", body);
        }

        public RefactorNode NotEqual(RefactorNode left, RefactorNode right, ParserOptions<RefactorNode> options)
        {
            // Relational and logical operators raise IndexByCondition when either side carries an
            // index and always produce a bool-typed node.
            CheckIndexByCondition(left, right, options);
            return RelationOperator("<>", left, right);
        }

        public RefactorNode AndAlso(RefactorNode left, RefactorNode right, ParserOptions<RefactorNode> options)
        {
            CheckIndexByCondition(left, right, options);
            return RelationOperator("AND", left, right);
        }

        public RefactorNode OrElse(RefactorNode left, RefactorNode right, ParserOptions<RefactorNode> options)
        {
            CheckIndexByCondition(left, right, options);
            return RelationOperator("OR", left, right);
        }

        public RefactorNode LessThan(RefactorNode left, RefactorNode right, ParserOptions<RefactorNode> options)
        {
            CheckIndexByCondition(left, right, options);
            return RelationOperator("<", left, right);
        }

        public RefactorNode LessThanOrEqual(RefactorNode left, RefactorNode right, ParserOptions<RefactorNode> options)
        {
            CheckIndexByCondition(left, right, options);
            return RelationOperator("<=", left, right);
        }

        public RefactorNode Equal(RefactorNode left, RefactorNode right, ParserOptions<RefactorNode> options)
        {
            CheckIndexByCondition(left, right, options);
            return RelationOperator("=", left, right);
        }

        public RefactorNode GreaterThan(RefactorNode left, RefactorNode right, ParserOptions<RefactorNode> options)
        {
            CheckIndexByCondition(left, right, options);
            return RelationOperator(">", left, right);
        }

        public RefactorNode GreaterThanOrEqual(RefactorNode left, RefactorNode right, ParserOptions<RefactorNode> options)
        {
            CheckIndexByCondition(left, right, options);
            return RelationOperator(">=", left, right);
        }

        public RefactorNode Condition(RefactorNode test, RefactorNode ifTrue, RefactorNode ifFalse)
        {
            // The synchronizer may retype both branches in place (see Convert in
            // RefactorTypeSynchronizer), and the IF node takes ifTrue's type after that step.
            _typeSync.SynchronizeType(ref ifTrue, ref ifFalse);
            return RefactorNode.If(test, ifTrue, ifFalse, ifTrue.Type);
        }

        public RefactorNode Identifier(string identifier, ParserOptions<RefactorNode> options)
        {
            // A property is tried before a parameter, so a property shadows a parameter with the
            // same name. Metadata of an unexpected class falls through to the next lookup.
            if (_metadatas.TryGetMetadata(MetadataType.Property, identifier, options, out var property))
            {
                if (property is PropertyMetadata<RefactorNode> propertyData)
                {
                    return propertyData.Value;
                }
            }

            if (_metadatas.TryGetMetadata(MetadataType.Parameter, identifier, options, out var parameter))
            {
                if (parameter is ParameterMetadata<RefactorNode> parameterData)
                {
                    return parameterData.Value;
                }
            }

            // Reached when neither lookup yields a usable value.
            throw new IdentifierNotSupportedException(identifier);
        }

        public RefactorNode Column(string column, ParserOptions<RefactorNode> options)
        {
            // A column written as # followed by a number is shifted down by one, so #3 is looked
            // up and emitted as #2. A suffix that does not parse as a number, such as #a, is kept
            // as written.
            if (column.StartsWith("#") && int.TryParse(column.Substring(1), out var num))
            {
                column = $"#{--num}";
            }
            var identifier = Identifier(column, options);
            // The resolved identifier only supplies the type; the emitted node is the possibly
            // renumbered column text.
            return RefactorNode.Identity(column, identifier.Type);
        }

        public RefactorNode Constant(object value)
        {
            // value.GetType() throws on null, so callers must pass a non-null value or use the
            // typed overload.
            return Constant(value, value.GetType());
        }

        public RefactorNode Constant(object value, Type type)
        {
            if (type == typeof(string))
            {
                // String constants are wrapped in double quotes here, so abc is stored as "abc"
                // and Text later emits it exactly that way.
                value = $"\"{value}\"";
            }
            return RefactorNode.Constant(value, type);
        }

        public RefactorNode IsNull(RefactorNode value)
        {
            // IsNull becomes a bool-typed ISNULL method node over a one-item list and does not
            // touch index flags.
            return RefactorNode.Method("ISNULL", RefactorNode.List(value), typeof(bool));
        }

        public RefactorNode List(IEnumerable<RefactorNode> args)
        {
            return RefactorNode.List(args.ToArray());
        }

        /// <summary>
        /// Only the factor is checked for index use. The result type folds GetPriorityType over
        /// every non-null THEN value and then Else; WHEN values do not affect it. With no THEN
        /// values and no Else, the type stays null.
        /// </summary>
        public RefactorNode Case(RefactorNode factor, IEnumerable<(RefactorNode Whens, RefactorNode Thens)> whens, RefactorNode elseValue, ParserOptions<RefactorNode> options)
        {
            CheckIndexByCondition(factor, options);
            Type type = null;
            foreach(var set in whens)
            {
                var thenValue = set.Thens;
                if(thenValue != null)
                {
                    type = type != null ? _typeSync.GetPriorityType(type, thenValue.Type) : thenValue.Type;
                }
            }
            if(elseValue != null)
            {
                type = type != null ? _typeSync.GetPriorityType(type, elseValue.Type) : elseValue.Type;
            }
            return RefactorNode.Case(factor, whens, elseValue, type);
        }

        public RefactorNode To(RefactorNode left, RefactorNode right, ParserOptions<RefactorNode> options)
        {
            CheckIndexByCondition(left, right, options);
            return RelationOperator("TO", left, right);
        }

        /// <summary>
        /// A list of columns is joined with commas, then the group and distinct texts follow after
        /// single spaces, giving for example a, b FOR GROUP 1 DISTINCT c. The node is typed
        /// ForQuery.
        /// </summary>
        public RefactorNode ForQuery(RefactorNode column, RefactorNode group, RefactorNode distinct)
        {
            var builder = new StringBuilder();
            if (column is RefactorListNode list)
            {
                var items = list.Values.Select(x => x.Text);
                builder.Append(string.Join(", ", items));
            }
            else
            {
                builder.Append(column.Text);
            }

            if (group != null)
            {
                builder.Append(" " + group.Text);
            }

            if (distinct != null)
            {
                builder.Append(" " + distinct.Text);
            }
            return new RefactorForQueryNode(builder.ToString(), typeof(ForQuery));
        }

        public RefactorNode ForAll()
        {
            return RefactorNode.Raw("FOR ALL", typeof(object));
        }

        public RefactorNode GroupBy(int level, ParserOptions<RefactorNode> options)
        {
            // The level is emitted verbatim and options are not consulted.
            return RefactorNode.Raw($"FOR GROUP {level}", typeof(object));
        }

        /// <summary>
        /// distinct must be a RefactorListNode or the cast throws. Items are joined after DISTINCT,
        /// as in DISTINCT x, y, and the type folds GetPriorityType across items. An empty list
        /// falls back to column's type.
        /// </summary>
        public RefactorNode Distinct(RefactorNode column, RefactorNode distinct)
        {
            var builder = new StringBuilder();
            builder.Append("DISTINCT ");
            Type type = null;
            foreach (var item in ((RefactorListNode)distinct).Values)
            {
                if (type == null)
                {
                    type = item.Type;
                }
                else
                {
                    builder.Append(", ");
                }
                type = _typeSync.GetPriorityType(type, item.Type);
                builder.Append(item.Text);
            }
            return RefactorNode.Raw(builder.ToString(), type ?? column.Type);
        }

        /// <summary>
        /// After an overload matches, each argument whose declared parameter is flagged IsIndex is
        /// reconciled. Positions beyond the declared parameter count are left unchanged. The
        /// parameter cast assumes the overload's parameters are RefactorMethodParamInfo.
        /// </summary>
        public bool TryInvokeMethod(string name, RefactorNode args, ParserOptions<RefactorNode> options, out RefactorNode result)
        {
            result = null;
            if(TryGetMethodMetadata(name, args, options, out var matchMethod, out var parameters))
            {
                for(int i = 0;i < parameters.Count; i++)
                {
                    if(matchMethod.Parameters.Count > i)
                    {
                        var param = parameters[i];
                        if (((RefactorMethodParamInfo)matchMethod.Parameters[i]).IsIndex)
                        {
                            if (param.HasIndex)
                            {
                                // An index argument with an unresolved branch is synchronized
                                // first; if it is still unresolved, the method name and argument
                                // position are recorded in MethodIndexParams for later handling.
                                if (param.UnkownBranchInIndex)
                                {
                                    _synchronizer.Synchronize(param);
                                    if (param.UnkownBranchInIndex)
                                    {
                                        if(options is RefactorParserOptions refOptions)
                                        {
                                            refOptions.MethodIndexParams.Add((name, i));
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // An argument that carries no index is replaced by the
                                // synchronizer's MinusOne form of it in the argument list.
                                parameters[i] = _synchronizer.MinusOne(param);
                            }
                        }
                    }
                }
                // The node uses the matched overload's name and return type together with the
                // possibly rewritten arguments.
                result = RefactorNode.Method(matchMethod.Name, RefactorNode.List(parameters.ToArray()), matchMethod.ReturnType);
                if (matchMethod.IsReturnIndex)
                {
                    result.HasIndex = true;
                }
            }
            // Success is reported only when an overload matched and a node was built.
            return result != null;
        }

        public RefactorNode In(RefactorNode factor, RefactorNode values, bool isNot, ParserOptions<RefactorNode> options)
        {
            CheckIndexByCondition(factor, options);
            // values must be a RefactorListNode or the cast throws, and only the factor raises
            // IndexByCondition.
            return RefactorNode.In(factor, (RefactorListNode)values, isNot);
        }

        public RefactorNode Between(RefactorNode factor, RefactorNode andLeft, RefactorNode andRight, bool isNot, ParserOptions<RefactorNode> options)
        {
            CheckIndexByCondition(factor, options);
            return RefactorNode.Between(factor, andLeft, andRight, isNot);
        }

        public RefactorNode Like(RefactorNode factor, RefactorNode pattern, RefactorNode escape, bool isNot, ParserOptions<RefactorNode> options)
        {
            CheckIndexByCondition(factor, options);
            return RefactorNode.Like(factor, pattern, escape, isNot);
        }

        /// <summary>
        /// Succeeds only with RefactorParserOptions and refactor method metadata. A non-list
        /// argument node is treated as zero arguments.
        /// </summary>
        private bool TryGetMethodMetadata(string name, RefactorNode args, ParserOptions<RefactorNode> options, out RefactorMethodDataInfo result,
            out List<RefactorNode> parameters)
        {
            result = null;
            parameters = null;
            if (_metadatas.TryGetMetadata(MetadataType.Method, name, options, out var metadata))
            {
                if (options is RefactorParserOptions context)
                {
                    if (metadata is RefactorMethodMetadata methodMetadata)
                    {
                        var paramList = new List<RefactorNode>();
                        var arguments = args is RefactorListNode list ? list.Values.ToArray() : new RefactorNode[0];
                        // The first overload the matcher accepts wins, so overload order decides
                        // between several matches. paramList keeps the out value from that
                        // successful MatchMethod call.
                        if (methodMetadata.OverLoads.FirstOrDefault(m => _matcher.MatchMethod(context, m, arguments, out paramList)) is RefactorMethodDataInfo matchMethod)
                        {
                            result = matchMethod;
                            parameters = paramList;
                        }
                    }
                }
            }
            return result != null;
        }

        private RefactorArithmeticNode ArithmeticOperator(string opt, RefactorNode left, RefactorNode right, Type type = null, ParserOptions<RefactorNode> options = null)
        {
            // Without an explicit type, the operand types decide through GetPriorityType.
            if (type == null)
            {
                type = GetPriorityType(left, right, options);
            }
            return new RefactorArithmeticNode(opt, left, right, type);
        }

        private RefactorRelationNode RelationOperator(string opt, RefactorNode left, RefactorNode right, ParserOptions<RefactorNode> options = null)
        {
            var type = typeof(bool);
            return new RefactorRelationNode(opt, left, right, type);
        }

        private RefactorNode UnaryOperator(string opt, RefactorNode body)
        {
            return RefactorNode.Unary(opt, body, body.Type);
        }

        private void CheckIndexOperatored(RefactorNode leftNode, RefactorNode rightNode, ParserOptions<RefactorNode> options, bool both = true)
        {
            if (options is RefactorParserOptions refOptions)
            {
                var left = leftNode != null && leftNode.HasIndex;
                var right = rightNode != null && rightNode.HasIndex;
                // With both true, IndexOperatored rises only when both sides carry an index;
                // otherwise either side suffices.
                var indexOptr = both ? (left & right) : (left | right);
                // The flag only accumulates with OR, so once set it stays set for the rest of the
                // parse on these options.
                refOptions.IndexOperatored |= indexOptr;
            }
        }

        private void CheckIndexByCondition(RefactorNode condition, ParserOptions<RefactorNode> options)
        {
            if(options is RefactorParserOptions refOptions)
            {
                // Also accumulates: a single index-bearing condition anywhere in the expression
                // leaves IndexByCondition true.
                refOptions.IndexByCondition = refOptions.IndexByCondition || (condition != null && condition.HasIndex);
            }
        }

        private void CheckIndexByCondition(RefactorNode leftNode, RefactorNode rightNode, ParserOptions<RefactorNode> options)
        {
            if (options is RefactorParserOptions refOptions)
            {
                refOptions.IndexByCondition = refOptions.IndexByCondition ||
                                              (leftNode != null && leftNode.HasIndex) ||
                                              (rightNode != null && rightNode.HasIndex);
            }
        }

        /// <summary>
        /// An operand typed object is replaced by the StatementTypes entry keyed by its Text. For
        /// example, if left Text is total and StatementTypes maps total to decimal, decimal is used
        /// before the priority is chosen.
        /// </summary>
        private Type GetPriorityType(RefactorNode left, RefactorNode right, ParserOptions<RefactorNode> options = null)
        {
            var leftType = left.Type;
            var rightType = right.Type;
            if (leftType == typeof(object))
            {
                if (options != null && options.StatementTypes.TryGetValue(left.Text, out var customType))
                {
                    leftType = customType;
                }
            }
            if (rightType == typeof(object))
            {
                if (options != null && options.StatementTypes.TryGetValue(right.Text, out var customType))
                {
                    rightType = customType;
                }
            }
            return _typeSync.GetPriorityType(leftType, rightType);
        }

        public bool ShortCircuit(RefactorNode test)
        {
            throw new InvalidOperationException();
        }

        public RefactorNode And(RefactorNode left, RefactorNode right)
        {
            throw new InvalidOperationException();
        }

        public RefactorNode Or(RefactorNode left, RefactorNode right)
        {
            throw new InvalidOperationException();
        }

        public RefactorNode Case(IEnumerable<(RefactorNode when, RefactorNode then)> whens, RefactorNode elseValue)
        {
            throw new InvalidOperationException();
        }
    }
}
