/*
 * Presents several fixed-size storage chunks as one wide model: every index is split into a chunk
 * number, index / MaxGenericTypes, and a slot within it, index % MaxGenericTypes. With a chunk
 * size of 30, index 65 goes to chunk 2, slot 5. As a struct it holds only the array reference, so
 * copies still read and write the same chunks.
 */
using System.Reflection;

namespace RalmeLia.Data
{
    internal struct MultiDynamicModel : IDynamicModelBase
    {
        /// <summary>
        /// Looked up once by reflection for the factory's compiled constructor expressions.
        /// </summary>
        internal static readonly ConstructorInfo Constructor = typeof(MultiDynamicModel)
            .GetConstructor(new[] {typeof(IDynamicModelBase[])});

        internal static readonly ConstructorInfo ConstructorWithValues = typeof(MultiDynamicModel)
            .GetConstructor(new[] { typeof(IDynamicModelBase[]), typeof(object?[]) });

        private readonly IDynamicModelBase[] _models;

        public MultiDynamicModel(IDynamicModelBase[] models)
        {
            _models = models;
        }

        public MultiDynamicModel( IDynamicModelBase[] models,object?[] values) : this(models)
        {
            SetValues(values);
        }

        public T GetValue<T>(int index)
        {
            return _models[index / DynamicModelBaseFactory.MaxGenericTypes].GetValue<T>(index % DynamicModelBaseFactory.MaxGenericTypes);
        }
        public object? GetValue(int index)
        {
            return _models[index / DynamicModelBaseFactory.MaxGenericTypes].GetValue(index % DynamicModelBaseFactory.MaxGenericTypes);
        }
        public void SetValue(int index, object? value)
        {
            _models[index / DynamicModelBaseFactory.MaxGenericTypes].SetValue(index % DynamicModelBaseFactory.MaxGenericTypes,value);
        }

        public void SetValues(object?[] values)
        {
            // Slices values into runs of the chunk size and hands run k to chunk k; for example,
            // 35 values give chunk 0 thirty values and chunk 1 five.
            for (var i = 0; i < values.Length; i += DynamicModelBaseFactory.MaxGenericTypes)
            {
                var value = values.Skip(i).Take(DynamicModelBaseFactory.MaxGenericTypes).ToArray();
                _models[i / DynamicModelBaseFactory.MaxGenericTypes].SetValues(value);
            }
        }

        public object? this[int index]
        {
            get => _models[index / DynamicModelBaseFactory.MaxGenericTypes][index % DynamicModelBaseFactory.MaxGenericTypes];
            set => _models[index / DynamicModelBaseFactory.MaxGenericTypes][index % DynamicModelBaseFactory.MaxGenericTypes] = value;
        }
    }
}
