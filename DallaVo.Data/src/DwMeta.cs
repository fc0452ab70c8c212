/*
 * Holds the metadata of a DataWindow bound to a model type: window settings, groups, columns,
 * computes, reports, table blobs and ink pictures, all sharing one expression manager. The public
 * constructor runs three steps in order: create a model factory to obtain ModelMeta, build the
 * expression manager and empty lists (filled from ModelMeta when present), then resolve every
 * expression. Clone repeats that construction and swaps in copies of the lists bound to the new
 * manager. CreateFromSql and the extension methods link this type to the SQL-based factory and the
 * retrieve parser.
 */
using RalmeLia.Commons;
using RalmeLia.Data;
using Microsoft.Extensions.Logging;
using System;
using System.Linq;
using RalmeLia.Expressions;

namespace DallaVo.Data
{
    /// <summary>
    /// Represents implementation of a data window.
    /// </summary>
    public class DwMeta : DwElement, IDwMeta
    {
        /// <summary>
        /// Typed as object because its generic model type is only known at run time; set by
        /// CreateFactory.
        /// </summary>
        protected object _modelFactory;

        /// <summary>
        /// Initializes a new instance of the DwMeta class with type of model.
        /// </summary>
        /// <param name="modelType">Model type</param>
        public DwMeta(Type modelType) : this(modelType, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the DwMeta class with type of model.
        /// </summary>
        /// <param name="modelType">Model type</param>
        /// <param name="logger">Debug logger</param>
        public DwMeta(Type modelType, ILogger? logger)
        {
            this.ModelType = modelType;
            // Each instance, including every clone, gets a fresh GUID.
            UniqueKey = Guid.NewGuid().ToString();
            CreateModelFactory();
            InitDwMeta(logger);
            ExpResovle(logger);
        }

        /// <summary>
        /// Initializes a new instance of the DwMeta class with type of model.
        /// </summary>
        protected DwMeta()
        {
            // Only the key is set here; the model factory, lists and expression resolution are
            // left to derived classes.
            UniqueKey = Guid.NewGuid().ToString();
        }

        internal string UniqueKey { get; }

        internal object? ModelFactory => _modelFactory;

        /// <summary>
        /// ";1" is the same suffix DwDynamicMetaFactory appends to procedure names lacking one.
        /// </summary>
        internal string ProcedureTerminator => ";1";

        public IMetaList<IGroupMeta> Groups { get; set; }

        public IMetaList<IColumnMeta> Columns { get; set; }

        public IMetaList<IComputeMeta> Computes { get; set; }

        public IMetaList<IReportMeta> Reports { get; set; }

        public IWindowMeta DataWindow { get; set; }

        public object[] Data { get; set; }

        public Type ModelType { get; protected set; }

        public IModelMeta? ModelMeta { get; protected set; }

        public IMetaList<ITableBlobMeta> TableBlobs { get; set; }

        public IMetaList<IInkPictureMeta> InkPictures { get; set; }

        IMetaList<IColumnMeta> IDwMeta.Columns => Columns;

        IMetaList<IComputeMeta> IDwMeta.Computes => Computes;

        object[] IDwMeta.Data => Data;

        IWindowMeta IDwMeta.DataWindow => DataWindow;

        IMetaList<IGroupMeta> IDwMeta.Groups => Groups;

        Type IDwMeta.ModelType => ModelType;

        IMetaList<IReportMeta> IDwMeta.Reports => Reports;

        IMetaList<ITableBlobMeta> IDwMeta.TableBlobs => TableBlobs;

        IMetaList<IInkPictureMeta> IDwMeta.InkPictures => InkPictures;

        public static IDwMeta CreateFromSql(string sqlSyntax, DataContext context, params ISqlParameter[] parameters)
        {
            return DwDynamicMetaFactory.GetDwMeta(sqlSyntax, context, parameters);
        }

        public static IDwMeta CreateFromSql(ISqlQueryBuilder sqlBuilder, DataContext context)
        {
            return DwDynamicMetaFactory.GetDwMeta(sqlBuilder, context);
        }

        /// <summary>
        /// Only a DwExpressionManager takes the new delegate; any other manager is left unchanged.
        /// </summary>
        internal void ResetExpression(Func<LambdaDelegate, IDwExpression, object> fn)
        {
            if (ExprManager is DwExpressionManager e)
            {
                e.ExpressionDelegate = fn;
            }
        }

        protected void InitDwMeta()
        {
            InitDwMeta(null);
        }

        protected virtual void CreateModelFactory()
        {
            // Null or dynamic model types get no factory and leave ModelMeta null; otherwise the
            // non-public CreateFactory method is found by name and invoked with ModelType as its
            // type argument.
            if (ModelType != null && !ModelHelper.IsDynamicModel(ModelType))
            {
                // Below codes are called according to model type
                // e.g. CreateFactory<Car>();
                var method = GetType().GetMethod("CreateFactory", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                var generic = method.MakeGenericMethod(ModelType);
                generic.Invoke(this, null);
            }
        }

        protected void CreateFactory<TModel>()
        {
            // ModelMeta set here is read afterwards by InitDwMeta, which is why CreateModelFactory
            // runs first.
            var factory = DwModelFactoryFactory.Create<TModel>();
            IModelAccessor<TModel> modelAccessor = factory.GetAccessor();
            ModelMeta = modelAccessor.ModelMeta;
            _modelFactory = factory;
        }

        private void InitDwMeta(ILogger? logger)
        {
            // The manager is tied to this instance only when a model type exists.
            ExprManager = ModelType == null ? new DwExpressionManager(null) : new DwExpressionManager(this);
            // Keeps the given model type when ModelMeta was not set, e.g. for a dynamic model type.
            ModelType = ModelMeta?.ModelType ?? ModelType;
            DataWindow = new WindowMeta(ExprManager, ModelMeta);

            Groups = new MetaList<IGroupMeta>(ExprManager);
            Columns = new MetaList<IColumnMeta>(ExprManager);
            Computes = new MetaList<IComputeMeta>(ExprManager);
            Reports = new MetaList<IReportMeta>(ExprManager);
            TableBlobs = new MetaList<ITableBlobMeta>(ExprManager);

            InkPictures = new MetaList<IInkPictureMeta>(ExprManager);

            if (ModelMeta != null)
            {
                // Bind data window properties for ModelMeta.
                BuildDwMeta();
            }
        }

        protected virtual void BuildDwMeta()
        {
            var metaBuilder = new DwMetaBuilder(ModelMeta);
            metaBuilder.Build(this);
        }

        /// <summary>
        /// Resolve all expressions that predefined in all properties of this DataWindow.
        /// </summary>
        /// <remarks>
        /// This method typically invoked after all properties has been assigned.
        /// </remarks>
        internal void ExpResovle(ILogger? logger)
        {
            // Uses the evaluator DwExpressionEvalFactory.Current gives for this instance; the
            // logger may be null.
            IDwExpressionEval expressionEval = DwExpressionEvalFactory.Current.GetExpressionEval(this);
            ExprManager.Resolve(expressionEval, logger);
        }

        public virtual IDwMeta Clone()
        {
            // The constructor already builds and resolves a full meta for ModelType; the lists
            // assigned below then replace the built ones.
            var clone = new DwMeta(ModelType)
            {
                Name = Name,
                ModelType = ModelType,
            };

            clone.Groups = MetaListClone.Clone<IGroupMeta>(this.Groups, clone.ExprManager);
            clone.Reports = MetaListClone.Clone<IReportMeta>(this.Reports, clone.ExprManager);
            clone.Columns = MetaListClone.Clone<IColumnMeta>(this.Columns, clone.ExprManager);
            clone.Computes = MetaListClone.Clone<IComputeMeta>(this.Computes, clone.ExprManager);
            // Of the window settings only Table, Export and Import are copied; the rest come from
            // the new construction.
            clone.DataWindow.Table = (ITableMeta)DwClone.Clone<IDwTable>(this.DataWindow.Table, clone.ExprManager);
            clone.DataWindow.Export = DwClone.Clone<IExportMeta>(this.DataWindow.Export, clone.ExprManager);
            clone.DataWindow.Import = DwClone.Clone<IImportMeta>(this.DataWindow.Import, clone.ExprManager);
            clone.TableBlobs = MetaListClone.Clone<ITableBlobMeta>(this.TableBlobs, clone.ExprManager);
            clone.InkPictures = MetaListClone.Clone<IInkPictureMeta>(this.InkPictures, clone.ExprManager);

            if (Data != null)
            {
                // ToArray gives a new array, but its elements are the same object references.
                clone.Data = Data.ToArray();
            }
            // Resolves again so the copied elements' expressions bind to the clone's manager.
            clone.ExpResovle(null);
            return clone;
        }
    }

    public static class DwMetaExtensions
    {
        [Obsolete("The method is deprecated, please use GetSqlBuilder(DataContext context) instead.")]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static ISqlBuilder GetSqlBuilder(this IDwMeta dwMeta)
        {
            // Each call uses a new parser; this overload parses without a DataContext.
            var parser = new PbRetrieveParser();
            return parser.Parse(dwMeta);
        }

        public static ISqlBuilder GetSqlBuilder(this IDwMeta dwMeta, DataContext context)
        {
            var parser = new PbRetrieveParser();
            return parser.Parse(dwMeta, context);
        }
    }
}
