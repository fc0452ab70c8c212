/*
 * Builds storage objects for dynamic models from a metadata's property types, ordered by index.
 * The constructor compiles two expression-tree delegates once: one for empty storage and one that
 * also takes initial values. Each Create is then a plain delegate call. Up to MaxGenericTypes
 * types map onto one closed DynamicModel generic with one type argument per property. Longer lists
 * are cut into chunks of that size, each built as its own storage and wrapped together in a
 * MultiDynamicModel that routes indexes to them.
 */
using System.Linq.Expressions;

namespace RalmeLia.Data
{
    internal class DynamicModelBaseFactory : IModelFactory<IDynamicModelBase>
    {
        private readonly Func<IDynamicModelBase> _defaultCreator;
        private readonly Func<object?[],IDynamicModelBase> _creator;
        private readonly DynamicModelBaseAccessor _accessor;
        private readonly DynamicModelMeta _modelMetadata;

        /// <summary>
        /// Largest number of type arguments any DynamicModel generic takes here; MultiDynamicModel
        /// divides indexes by this same constant, so chunk boundaries and index routing agree.
        /// </summary>
        public const int MaxGenericTypes = 30;

        public DynamicModelBaseFactory(DynamicModelMeta metadata)
        {
            _modelMetadata = metadata;
            // Type order must follow property Index order because storage slots are positional:
            // the type at array position i becomes the type of slot i.
            var types = _modelMetadata.PropertyMap
                .OrderBy(m => m.Value.Index)
                .Select(m => m.Value.DataType).ToArray();
            _defaultCreator = CreateDefaultConstructor(types);
            _creator = CreateConstructor(types);

            // The accessor receives this factory so its Clone and ToModel can create blank
            // storage.
            _accessor = new DynamicModelBaseAccessor(this, _modelMetadata);
        }

        public IDynamicModelBase Create()
        {
            return _defaultCreator();
        }

        public IDynamicModelBase Create(params object?[] values)
        {
            IDynamicModelBase newModel;
            // An empty argument list falls back to the default constructor instead of calling the
            // value constructor with nothing to set.
            if (values.Length != 0)
            {
                newModel = _creator(values);
            }
            else
            {
                newModel = _defaultCreator();
            }

            return newModel;
        }

        public IModelAccessor<IDynamicModelBase> GetAccessor()
        {
            return _accessor;
        }
        
        public IModelValidator<IDynamicModelBase>? GetValidator()
        {
            return null;
        }

        private Func<IDynamicModelBase> CreateDefaultConstructor(Type[] types)
        {
            return Expression.Lambda<Func<IDynamicModelBase>>(DefaultConstructorExpression(types)).Compile();
        }


        private Func<object?[], IDynamicModelBase> CreateConstructor(Type[] types)
        {
            // The single parameter is the values array the caller passes to Create.
            var paramExp = Expression.Parameter(typeof(object?[]));
            return Expression
                .Lambda<Func<object?[], IDynamicModelBase>>(ConstructorExpression(types, paramExp), paramExp).Compile();
        }

        private Expression DefaultConstructorExpression(Type[] types)
        {
            // With 65 types, for example, the loop produces chunks of 30, 30 and 5, builds each as
            // empty storage and passes the three to MultiDynamicModel; exactly 30 types still take
            // the single-storage path.
            if (types.Length > MaxGenericTypes)
            {
                var expressions = new List<Expression>();
                for (var i = 0; i < types.Length; i += MaxGenericTypes)
                {
                    var newTypes = types.Skip(i).Take(MaxGenericTypes).ToArray();
                    var exp = ParseDefaultConstructorExpression(newTypes);
                    expressions.Add(exp);
                }

                // The array is typed IDynamicModelBase[] to match MultiDynamicModel's constructor
                // parameter.
                var newArrayExp = Expression.NewArrayInit(typeof(IDynamicModelBase),expressions);

                return Expression.Convert(Expression.New(MultiDynamicModel.Constructor, newArrayExp),
                    typeof(IDynamicModelBase));
            }

            return ParseDefaultConstructorExpression(types);

        }

        private Expression ConstructorExpression(Type[] types,ParameterExpression paramExp)
        {
            if (types.Length >MaxGenericTypes)
            {
                var expressions = new List<Expression>();
                for (var i = 0; i < types.Length; i += MaxGenericTypes)
                {
                    var newTypes = types.Skip(i).Take(MaxGenericTypes).ToArray();
                    // Chunks are built empty even on this path; MultiDynamicModel's values
                    // constructor applies the values afterwards, slicing the array by the same
                    // chunk size.
                    var exp = ParseDefaultConstructorExpression(newTypes);
                    expressions.Add(exp);
                }

                var newArrayExp = Expression.NewArrayInit(typeof(IDynamicModelBase),expressions);

                return Expression.Convert(Expression.New(MultiDynamicModel.ConstructorWithValues, newArrayExp, paramExp), typeof(IDynamicModelBase));
            }

            return ParseDynamicModelExpression(types,paramExp);
        }

        private Expression ParseDefaultConstructorExpression(Type[] types)
        {
            // Compiles to a call of the closed generic's parameterless constructor, converted to
            // the interface type.
            return Expression.Convert(Expression.New(GetDynamicModelType(types).GetConstructor(Type.EmptyTypes)), typeof(IDynamicModelBase));
            
        }

        private Expression ParseDynamicModelExpression(Type[] types, ParameterExpression paramExp)
        {
            // Uses the closed generic's constructor that takes an object array, passing the
            // delegate's parameter straight through.
            return Expression.Convert(Expression.New(GetDynamicModelType(types).GetConstructor(new []{typeof(object[])}),paramExp), typeof(IDynamicModelBase));
        }

        /// <summary>
        /// Picks the DynamicModel generic whose arity equals the type count and closes it over
        /// those types; an empty list throws IndexOutOfRangeException, so metadata with no
        /// properties makes the factory's constructor fail.
        /// </summary>
        private Type GetDynamicModelType(Type[] types)
        {
            switch (types.Length)
            {
                
                case 1:
                    return typeof(DynamicModel<>).MakeGenericType(types);
                case 2:
                    return typeof(DynamicModel<,>).MakeGenericType(types);
                case 3:
                    return typeof(DynamicModel<,,>).MakeGenericType(types);
                case 4:
                    return typeof(DynamicModel<,,,>).MakeGenericType(types);
                case 5:
                    return typeof(DynamicModel<,,,,>).MakeGenericType(types);
                case 6:
                    return typeof(DynamicModel<,,,,,>).MakeGenericType(types);
                case 7:
                    return typeof(DynamicModel<,,,,,,>).MakeGenericType(types);
                case 8:
                    return typeof(DynamicModel<,,,,,,,>).MakeGenericType(types);
                case 9:
                    return typeof(DynamicModel<,,,,,,,,>).MakeGenericType(types);
                case 10:
                    return typeof(DynamicModel<,,,,,,,,,>).MakeGenericType(types);
                case 11:
                    return typeof(DynamicModel<,,,,,,,,,,>).MakeGenericType(types);
                case 12:
                    return typeof(DynamicModel<,,,,,,,,,,,>).MakeGenericType(types);
                case 13:
                    return typeof(DynamicModel<,,,,,,,,,,,,>).MakeGenericType(types);
                case 14:
                    return typeof(DynamicModel<,,,,,,,,,,,,,>).MakeGenericType(types);
                case 15:
                    return typeof(DynamicModel<,,,,,,,,,,,,,,>).MakeGenericType(types);
                case 16:
                    return typeof(DynamicModel<,,,,,,,,,,,,,,,>).MakeGenericType(types);
                case 17:
                    return typeof(DynamicModel<,,,,,,,,,,,,,,,,>).MakeGenericType(types);
                case 18:
                    return typeof(DynamicModel<,,,,,,,,,,,,,,,,,>).MakeGenericType(types);
                case 19:
                    return typeof(DynamicModel<,,,,,,,,,,,,,,,,,,>).MakeGenericType(types);
                case 20:
                    return typeof(DynamicModel<,,,,,,,,,,,,,,,,,,,>).MakeGenericType(types);
                case 21:
                    return typeof(DynamicModel<,,,,,,,,,,,,,,,,,,,,>).MakeGenericType(types);
                case 22:
                    return typeof(DynamicModel<,,,,,,,,,,,,,,,,,,,,,>).MakeGenericType(types);
                case 23:
                    return typeof(DynamicModel<,,,,,,,,,,,,,,,,,,,,,,>).MakeGenericType(types);
                case 24:
                    return typeof(DynamicModel<,,,,,,,,,,,,,,,,,,,,,,,>).MakeGenericType(types);
                case 25:
                    return typeof(DynamicModel<,,,,,,,,,,,,,,,,,,,,,,,,>).MakeGenericType(types);
                case 26:
                    return typeof(DynamicModel<,,,,,,,,,,,,,,,,,,,,,,,,,>).MakeGenericType(types);
                case 27:
                    return typeof(DynamicModel<,,,,,,,,,,,,,,,,,,,,,,,,,,>).MakeGenericType(types);
                case 28:
                    return typeof(DynamicModel<,,,,,,,,,,,,,,,,,,,,,,,,,,,>).MakeGenericType(types);
                case 29:
                    return typeof(DynamicModel<,,,,,,,,,,,,,,,,,,,,,,,,,,,,>).MakeGenericType(types);
                case 30:
                    return typeof(DynamicModel<,,,,,,,,,,,,,,,,,,,,,,,,,,,,,>).MakeGenericType(types);
                default:
                    throw new IndexOutOfRangeException();              
            }
        }
    }
}
