/*
 * Supplies the Expression-tree pieces the generic method matcher needs when it fits call arguments
 * to a registered method's parameters: default values, params arrays, type conversions,
 * char-to-string calls and type lookups. Interface-typed parameters are filled from parameter
 * metadata registered for that type, and any ParameterExpression used that way is recorded on the
 * options.
 */
using RalmeLia.Commons;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Reflection;
using System.Text;

namespace RalmeLia.Expressions
{
    class CompileMethodMatcher : MethodMatcher<Expression, ParameterExpression>
    {
        protected readonly IMetadataManager<Expression> _metadatas;

        public CompileMethodMatcher(IMetadataManager<Expression> metadatas)
        {
            _metadatas = metadatas;
        }

        protected override Expression CreateDefault(Type type, object defaultValue)
        {
            // Builds a typed constant from the parameter's default value. If the conversion
            // throws, it falls back to calling the type's first public constructor with the
            // constant 0. If the type has no public constructor, it returns an untyped null
            // constant.
            try
            {
                return Expression.Constant(Utils.ChangeType(defaultValue, type), type);
            }
            catch (Exception)
            {
                var ctors = type.GetConstructors();
                if (ctors.Length > 0)
                    return Expression.New(ctors[0], Expression.Constant(0));
            }
            return Expression.Constant(null);
        }

        protected override Expression CreateParams(Type type, List<Expression> initializers)
        {
            return Expression.NewArrayInit(type, initializers);
        }

        protected override Expression ConvertType(Expression argExpr, Type type) => Expression.Convert(argExpr, type);

        protected override Type GetParamExprType(ParameterExpression paramExpr) => paramExpr.Type;

        protected override Type GetArgExprType(Expression argExpr) => argExpr.Type;

        protected override Expression CharToString(Expression argExpr)
        {
            // Resolves to object.ToString called on the char value, because DynamicCall keeps only
            // the ToString declared on object.
            return DynamicCall.GetExpression(nameof(Char.ToString), argExpr);
        }

        protected override bool MatchDefaultParameter(ParserOptions<Expression> options, ParameterExpression paramExpr, out Expression outExp)
        {
            if (paramExpr.Type.IsInterface)
            {
                //是接口，使用默认传值
                if (_metadatas.TryGetMetadata(MetadataType.Parameter, paramExpr.Type, options, out var metadata))
                {
                    outExp = ((ParameterMetadata<Expression>)metadata).Value;
                }
                else
                {
                    outExp = paramExpr;
                }

                if (outExp is ParameterExpression usedParameter)
                {
                    ((CompileParserOptions)options).AddUsedParameter(usedParameter);
                }
                return true;
            }
            outExp = null;
            return false;
        }
    }
}
