/*
 * Metadata providers for the "Dw" kind that resolve methods, parameters and properties while
 * expressions are evaluated. The method provider answers from a static table built once from
 * DwEvaluateMethodMetaParser. The parameter provider supplies the data store, the current row or
 * the expression object according to the requested type, and otherwise defers to
 * options.Metadatas. The property provider turns a column name or "#id" reference into a value and
 * type. It tries the current row's computes and properties, then cached per-DataWindow property
 * data, then a fixed case-insensitive set of graph names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.Extensions.DependencyInjection;
using RalmeLia.Expressions;

namespace DallaVo.Data
{
    #region Method
    public abstract class DwEvalMetadataProvider : EvaluateMetadataProvider
    {
        /// <summary>
        /// A new array is returned on every read.
        /// </summary>
        public override string[] SupportKinds => new string[] {
            "Dw"
        };
    }

    internal class DwEvalMethodProvider : DwEvalMetadataProvider
    {
        private readonly static IDictionary<string, DwEvaluateMethodMetadata> _methods;
        /// <summary>
        /// The method table is built once, on first use of the type, and shared by every instance.
        /// </summary>
        static DwEvalMethodProvider()
        {
            _methods = MethodData.Get<DwEvaluateMethodMetadata, EvaluateResult, ParameterInfo>(
                DwEvaluateMethodMetaParser.Instance.GetMethodMeta);
        }

        public override MetadataType Type => MetadataType.Method;

        public override bool TryGet(object key, EvaluateParserOptions options, out Metadata<EvaluateResult> metadata)
        {
            // The key must be a string; any other key type throws InvalidCastException.
            var flag = _methods.TryGetValue((String)key, out var value);
            metadata = value;
            return flag;
        }
    }
    #endregion

    #region Parameter
    internal class DwEvalParameterProvider : DwEvalMetadataProvider
    {
        public override MetadataType Type => MetadataType.Parameter;

        public override bool TryGet(object key, EvaluateParserOptions options, out Metadata<EvaluateResult> metadata)
        {
            // For a type key, metadata is always produced even when no value is found; the caller
            // must check the returned flag.
            if (key is Type type)
            {
                var found = TryGetValue(options, type, out object value);
                metadata = new ParameterMetadata<EvaluateResult>(
                    null, type, new EvaluateResult(value, null));
                return found;
            }

            // Any non-type key, such as a name, is looked up in the options' own parameter
            // metadata with null options.
            if (options.Metadatas.TryGetMetadata(MetadataType.Parameter, key, null, out metadata))
                return true;

            metadata = null;
            return false;
        }

        private Boolean TryGetValue(EvaluateParserOptions options, Type type, out object value)
        {
            if (type is null)
                throw new ArgumentNullException(nameof(type));

            value = null;
            // The data store case is checked first and needs only options.DataSource; the row and
            // expression cases require DwEvaluateParserData and return true even when the stored
            // value is null.
            if (typeof(IDataStoreBase).IsAssignableFrom(type))
            {
                value = options.DataSource as IDataStoreBase;
                return value != null;
            }
            if (options.CustomData is not DwEvaluateParserData parserData)
                return false;
            if (typeof(IDwRow).IsAssignableFrom(type))
            {
                value = parserData.Row;
                return true;
            }
            if (typeof(IDwExpression).IsAssignableFrom(type))
            {
                value = parserData.Expressionable;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Lookup by name never finds a value.
        /// </summary>
        public bool TryGetValue(EvaluateParserOptions options, String name, out object value)
        {
            value = null;

            return false;
        }
    }
    #endregion

    #region Property
    internal class DwEvalPropertyProvider : DwEvalMetadataProvider
    {
        /// <summary>
        /// Graph property names, matched case-insensitively, that resolve to a fixed string value.
        /// </summary>
        private readonly ISet<string> _graphs;

        /// <summary>
        /// Per-DataWindow property and compute type data, cached under dwMeta.UniqueKey so it is
        /// built once per DataWindow definition.
        /// </summary>
        private readonly CacheCollection<string, DwPropertyData> _datas;

        public DwEvalPropertyProvider(IServiceProvider services)
        {
            _graphs = InitGraph();
            _datas = new CacheCollection<string, DwPropertyData>(services.GetService<ICacheProvider>(), "DW_PREFIXEVALUATE_PROPERTY", x => x);
        }

        public override MetadataType Type => MetadataType.Property;

        public override bool TryGet(object key, EvaluateParserOptions options, out Metadata<EvaluateResult> metadata)
        {
            var name = (string)key;
            metadata = null;
            // A non-blank name, a DataStoreBase source and DwEvaluateParserData are all required;
            // otherwise nothing is resolved.
            if (string.IsNullOrWhiteSpace(name)
                || options.DataSource is not DataStoreBase dataStore
                || options.CustomData is not DwEvaluateParserData parserData)
                return false;

            //find column
            var dwMeta = (DwMeta)dataStore.DwMeta;
            if (name.StartsWith("#"))
            {
                // "#3" is parsed as column id 3 and replaced by that column's name; an unknown id
                // returns false, and non-numeric text throws FormatException.
                var id = Int32.Parse(name.Substring(1));
                name = dwMeta.DataWindow.Table.FindColumnById(id)?.Name;
                if (name == null)
                    return false;
            }
            var data = _datas.GetOrSet(dwMeta.UniqueKey, () => new DwPropertyData(dwMeta));
            // Fixed properties take precedence over computes for the type; a name found in neither
            // is typed as Object.
            if (!data.Properties.TryGetValue(name, out var type) &&
                !data.Computes.TryGetValue(name, out type))
                type = typeof(Object);
            //item expression
            if (parserData.Row != null)
            {
                //compute, calculate everytime
                if (parserData.Row.HasCompute(name))
                {
                    // A compute on the row is read with calcCompute false; if the accessor has no
                    // value, lookup fails without falling back to fixed properties or graph names.
                    if (dataStore.ComputeAccessor.TryGetValue(-1, name, (IDwDataRow)parserData.Row, calcCompute: false, out object computeValue))
                    {
                        metadata = new PropertyMetadata<EvaluateResult>(name, new EvaluateResult(computeValue, type));
                        return true;
                    }
                    else
                        return false;
                }
                else if (parserData.Row.HasProperty(name))
                {
                    var value = parserData.Row.GetValue(name);
                    metadata = new PropertyMetadata<EvaluateResult>(name, new EvaluateResult(value, type));
                    return true;
                }
            }

            //fixed properties
            if (data.Properties.TryGetValue(name, out var clrType))
            {
                // Reached when there is no row or the row lacks the name; without a row the value
                // is null but still typed with the property's CLR type.
                var value = parserData.Row?.GetValue(name);
                metadata = new PropertyMetadata<EvaluateResult>(name, new EvaluateResult(value, clrType));
                return true;
            }

            //graphs
            if (_graphs.Contains(name))
            {
                // Graph names carry the type found earlier, which is Object unless the name is
                // also a compute.
                metadata = new PropertyMetadata<EvaluateResult>(name, new EvaluateResult("Unkown", type));
                return true;
            }

            return false;
        }

        private ISet<string> InitGraph()
        {
            return new HashSet<string>(StringComparer.OrdinalIgnoreCase)
            {
                "title" , "seriesaxislabel" , "categoryaxislabel" ,"valuesaxislabel" ,
                "percentofcategory"  , "category"     , "value"             ,"sumforgraph",
                "sumforseries"       , "sumforcategory" , "percentofgraph"    ,"percentofseries" ,
                "series"             , "seriespercentofgraph", "categorypercentofgraph"    ,"seriescount" ,
                "categorycount"     , "graphtype"    ,"seriesnumber"       , "categorynumber"
            };
        }
    }
    #endregion
}
