/*
 * Resolves a property name against the options' declared model type and builds an expression that
 * reads that property from a single model parameter. Property tables and parameters are cached per
 * type, keyed by full name, so every property read on one type shares the same
 * ParameterExpression. That parameter is then reported to the options as the model parameter.
 */
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Text;

namespace RalmeLia.Expressions
{
    class DefaultCompilePropertyProvider : CompileMetadataProvider
    {
        private readonly CacheCollection<Type, ParameterExpression> _parameters;
        private readonly CacheCollection<Type, IDictionary<string, System.Reflection.PropertyInfo>> _types;

        public DefaultCompilePropertyProvider(IServiceProvider services)
        {
            var cache = services.GetService<ICacheProvider>();
            _types = new CacheCollection<Type, IDictionary<string, System.Reflection.PropertyInfo>>(cache, "COMPILE_PROPERTYS", x => x.FullName);
            _parameters = new CacheCollection<Type, ParameterExpression>(cache, "COMPILE_PROPERTY_PARAMS", x => x.FullName);
        }

        public override string[] SupportKinds => new[] { "Default" };

        public override MetadataType Type => MetadataType.Property;

        public override bool TryGet(object key, CompileParserOptions options, out Metadata<Expression> metadata)
        {
            string name = (string)key;
            if (string.IsNullOrWhiteSpace(name))
            {
                throw new ArgumentNullException(nameof(name));
            }
            var type = options.DeclaredType;
            // The lookup ignores case, so "name" and "Name" find the same property.
            if (_types.GetOrSet(type, () => GetProperties(type)).TryGetValue(name, out var property))
            {
                // The read goes through a reflection delegate held as a constant, which is invoked
                // with the model parameter and then converted to the property type.
                Func<object, object> func = (model) => property.GetValue(model);
                var param = _parameters.GetOrSet(type, () => GetParameter(type));
                var funcExpr = Expression.Convert(Expression.Invoke(Expression.Constant(func), param), property.PropertyType);

                metadata = new PropertyMetadata<Expression>(name, funcExpr);
                options.AddUsedParameter(param, true);

                return true;
            }
            metadata = null;
            return false;
        }

        private IDictionary<string, System.Reflection.PropertyInfo> GetProperties(Type type)
        {
            return type.GetProperties().ToDictionary(x => x.Name, x => x, StringComparer.OrdinalIgnoreCase);
        }

        private ParameterExpression GetParameter(Type type, string prefix = null)
        {
            // Names the parameter after the type with dots turned into underscores: a type
            // My.Models.Order gives My_Models_Order.
            return Expression.Parameter(type, prefix + type.FullName.Replace('.', '_'));
        }
    }
}
