/*
 * Builds metadata at run time from a database column schema: the public constructor makes a
 * dynamic model factory from the schema, records the SQL text, procedure flag and arguments on the
 * resulting model meta, then calls InitDwMeta; Clone reuses the same factory and copies each node
 * list onto the new instance.
 */
using RalmeLia.Data;
using System.Collections.Generic;
using System.Linq;

namespace DallaVo.Data
{
    internal class DwDynamicMeta : DwMeta
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DwDynamicMeta"/> class.
        /// </summary>
        /// <param name="columnsSchema">database table schema</param>
        /// <param name="sqlSyntax">database sql sybtax</param>
        /// <param name="arguments">statement argument</param>
        /// <param name="isProcedure">is sql syntax procedure</param>
        public DwDynamicMeta(IReadOnlyList<DbColumnInfo> columnsSchema, string sqlSyntax, IDictionary<string, System.Type> arguments, bool isProcedure)
        {
            CreateModelFactory(columnsSchema);
            if (ModelMeta != null)
            {
                // If ModelMeta is not a DwDynamicModelMeta, the SQL text, procedure flag and
                // arguments are not recorded and no error is raised.
                var modelMeta = ModelMeta as DwDynamicModelMeta;
                if (modelMeta != null)
                {
                    modelMeta.Select = sqlSyntax;
                    modelMeta.IsProcedure = isProcedure;

                    foreach (var item in arguments)
                        modelMeta.Arguments.Add(item.Key, item.Value);
                }
            }
            InitDwMeta();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DwDynamicMeta"/> class.
        /// </summary>
        /// <param name="factory">model factory</param>
        private DwDynamicMeta(IModelFactory<DynamicModel> factory)
        {
            // Called by Clone, so the copy shares the source's factory and describes the same
            // generated model type instead of building a new one.
            var accessor = factory.GetAccessor();
            ModelMeta = accessor.ModelMeta;
            _modelFactory = factory;
            InitDwMeta();
        }

        private void CreateModelFactory(IReadOnlyList<DbColumnInfo> columnsSchema)
        {
            var propertyNames = new Dictionary<string, DbColumnInfo>(System.StringComparer.OrdinalIgnoreCase);
            // The suffix counter is shared across all columns and never reset; because keys
            // compare ignoring case, columns id, ID, id become properties id, ID1 and id2.
            var i = 1;
            foreach (var item in columnsSchema)
            {
                var propertyName = item.ColumnName;
                while (propertyNames.ContainsKey(propertyName))
                {
                    propertyName = propertyName + i.ToString();
                    i++;
                }
                propertyNames.Add(propertyName, item);
            }

            var factory = DwModelFactoryFactory.Create(propertyNames);
            var accessor = factory.GetAccessor();
            ModelMeta = accessor.ModelMeta;
            _modelFactory = factory;
        }

        protected override void BuildDwMeta()
        {
            // The builder works from ModelMeta, which both constructors set before calling
            // InitDwMeta.
            DwDynamicMetaBuilder builder = new (ModelMeta);
            builder.Build(this);
        }

        public override IDwMeta Clone()
        {
            var clone = new DwDynamicMeta((IModelFactory<DynamicModel>)this._modelFactory);
            // Each node list and the table, export and import nodes are cloned against
            // clone.ExprManager, so expressions in the copy bind to the clone rather than to this
            // instance.
            clone.Groups = MetaListClone.Clone<IGroupMeta>(Groups, clone.ExprManager);
            clone.Reports = MetaListClone.Clone<IReportMeta>(Reports, clone.ExprManager);
            clone.Columns = MetaListClone.Clone<IColumnMeta>(Columns, clone.ExprManager);
            clone.Computes = MetaListClone.Clone<IComputeMeta>(Computes, clone.ExprManager);
            clone.DataWindow.Table = (ITableMeta)DwClone.Clone<IDwTable>(this.DataWindow.Table, clone.ExprManager);
            clone.DataWindow.Export = DwClone.Clone<IExportMeta>(this.DataWindow.Export, clone.ExprManager);
            clone.DataWindow.Import = DwClone.Clone<IImportMeta>(this.DataWindow.Import, clone.ExprManager);
            clone.TableBlobs = MetaListClone.Clone<ITableBlobMeta>(TableBlobs, clone.ExprManager);
            clone.InkPictures = MetaListClone.Clone<IInkPictureMeta>(InkPictures, clone.ExprManager);
            // ToArray gives the clone its own array, but the rows in it are the same objects as in
            // this instance.
            if (this.Data != null) clone.Data = this.Data.ToArray();
            
            clone.ExpResovle(null);
            return clone;
        }
    }
}
