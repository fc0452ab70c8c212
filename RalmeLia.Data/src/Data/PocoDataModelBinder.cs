using System.Data;

namespace RalmeLia.Data
{
    /// <summary>
    /// Binds reader rows to a plain model class.
    /// </summary>
    internal class PocoDataModelBinder<TModel> : DataModelBinder<TModel>
    {
        public PocoDataModelBinder(IList<DbColumnInfo> columnSchema, ITypeMapper typeMapper)
            : base(ModelFactoryFactory.Create<TModel>(), columnSchema, typeMapper)
        {
        }

        protected PocoDataModelBinder(IModelFactory<TModel> factory, IList<DbColumnInfo> columnSchema, ITypeMapper typeMapper)
            : base(factory, columnSchema, typeMapper)
        {
        }

        protected override void SetValue(TModel model, int index, object value)
        {
            _accessor.SetValue(model, index, value);
        }

        protected override void SetValue(TModel model, string name, object value)
        {
            _accessor.SetValue(model, name, value);
        }
    }

    /// <summary>
    /// Binds reader rows to models of a type known only at run time.
    /// </summary>
    internal class NoGenericDataModelBinder : PocoDataModelBinder<object>, IDataModelBinder
    {
        public NoGenericDataModelBinder(Type modelType, IList<DbColumnInfo> columnSchema, ITypeMapper typeMapper)
            : base(ModelFactoryFactory.Create(modelType), columnSchema, typeMapper)
        {
        }

        /// <summary>
        /// This cast throws unless the factory also implements the non-generic IModelFactory.
        /// </summary>
        IModelFactory IDataModelBinder.ModelFactory => (IModelFactory)_factory;
    }

    /// <summary>
    /// Binds reader rows to dynamic models; the columns of the result set are the properties.
    /// Columns with the same name (or none) get their ordinal appended, so every column keeps its
    /// own property.
    /// </summary>
    internal class DynamicDataModelBinder : DataModelBinder<DynamicModel>
    {
        public DynamicDataModelBinder(IList<DbColumnInfo> columnSchema, ITypeMapper typeMapper)
            : this(new DynamicModelFactory(ToProperties(columnSchema)), columnSchema, typeMapper)
        {
        }

        /// <summary>
        /// The accessor comes from the same factory, so property indexes match the binding's
        /// metadata.
        /// </summary>
        private DynamicDataModelBinder(DynamicModelFactory factory, IList<DbColumnInfo> columnSchema, ITypeMapper typeMapper)
            : base(new DataModelBinding(columnSchema, factory.ModelMeta, typeMapper))
        {
            _factory = factory;
            _accessor = factory.GetAccessor();
        }

        private static IDictionary<string, DbColumnInfo> ToProperties(IList<DbColumnInfo> columnSchema)
        {
            var properties = new Dictionary<string, DbColumnInfo>(StringComparer.OrdinalIgnoreCase);
            foreach (var column in columnSchema)
            {
                // A column with no name is keyed as an empty string, so a second unnamed column
                // gets its ordinal appended.
                var name = column.ColumnName ?? string.Empty;
                if (properties.ContainsKey(name))
                {
                    // Keys ignore case, so "Id" at ordinal 0 and "ID" at ordinal 3 become "Id" and
                    // "ID_3".
                    name = $"{name}_{column.ColumnOrdinal}";
                }

                properties.Add(name, column);
            }

            return properties;
        }

        protected override void SetValue(DynamicModel model, int index, object value)
        {
            model.SetValue(index, value);
        }

        protected override void SetValue(DynamicModel model, string name, object value)
        {
            model.SetValue(name, value);
        }

        public override DynamicModel BindModel(IDataReader dataReader, bool trimSpaces)
        {
            var model = _factory.Create();
            // Each value is written by the bound property's index. trimSpaces passes through to
            // the value read.
            foreach (var binding in ModelBinding.Properties)
            {
                model.SetValue(binding.Property.Index, GetDbValue(dataReader, binding, trimSpaces));
            }

            return model;
        }
    }
}
