/*
 * Parse options for compiled expressions. Each instance carries the declared model type, its own
 * empty CompileMetadataCollection, and the list of ParameterExpressions that the matcher and the
 * property provider report as used.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace RalmeLia.Expressions
{
    public class CompileParserOptions : ParserOptions<Expression>
    {
        protected readonly List<ParameterExpression> _useds;

        public CompileParserOptions(string expression, string sourceKind, Type declaredType, object dataSource = null, object customData = null) :
            base(expression, sourceKind, dataSource, new CompileMetadataCollection(), customData)
        {
            _useds = new List<ParameterExpression>();
            DeclaredType = declaredType;
        }

        public Type DeclaredType { get; }

        public IReadOnlyList<ParameterExpression> UsedParameters
        {
            get
            {
                // Exposes the live backing list, so parameters added later also appear through a
                // reference read earlier.
                return _useds;
            }
        }

        /// <summary>
        /// 从模型中解析得来
        /// </summary>
        internal ParameterExpression SubModelParameter { get; private set; }

        /// <summary>
        /// 添加使用了的参数，当此参数为模型解析得来，isModelParameter=true
        /// <para>如$(this.Property)</para>
        /// <para>如$(this.Relation1.Property)中的Relation1，会注解为模型参数</para>
        /// </summary>
        /// <param name="parameter"></param>
        /// <param name="isModelParameter"></param>
        public void AddUsedParameter(ParameterExpression parameter, bool isModelParameter = false)
        {
            // Duplicates are skipped by reference equality, so the list keeps first-use order.
            // When several model parameters are added, SubModelParameter holds the last one.
            if (!_useds.Contains(parameter))
            {
                _useds.Add(parameter);
            }
            if (isModelParameter)
            {
                SubModelParameter = parameter;
            }
        }

        protected void SetSubModelParameter(ParameterExpression parameter = null)
        {
            SubModelParameter = parameter;
        }
    }
}
