/*
 * Gathers the DataWindow class attributes of a model. TryParseAttribute, the base parse hook,
 * sorts each attribute by type into scalar properties or into group, argument, update-method and
 * template collections, which are exposed read-only. It returns true for data window, filter,
 * sort, group, select and procedure attributes and false for every other attribute, including ones
 * it records. Update parameters depend on order: one is kept only if an update attribute for the
 * same action was parsed before it.
 */
using System;
using System.Collections.Generic;
using RalmeLia.Data;

namespace DallaVo.Data
{
    internal class DwModelAttributeInfo : ModelAttributeInfo
    {
        /// <summary>
        /// Keyed by group level; a second attribute with the same level makes Add throw
        /// ArgumentException.
        /// </summary>
        private readonly Dictionary<int, DwGroupInfo> _groups = new Dictionary<int, DwGroupInfo>();
        /// <summary>
        /// Argument name to data type; a repeated name makes Add throw.
        /// </summary>
        private readonly Dictionary<string, Type> _arguments = new Dictionary<string, Type>();
        /// <summary>
        /// One update method per action; the first attribute for an action wins.
        /// </summary>
        private readonly Dictionary<DwUpdateAction, DwUpdateInfo> _updateMethods = new Dictionary<DwUpdateAction, DwUpdateInfo>();
        private readonly List<DwTemplateInfo> _templates = new List<DwTemplateInfo>();

        public DwModelAttributeInfo(IEnumerable<Attribute> attributes) : base(attributes)
        {
        }

        public DwModelAttributeInfo(string schema, string table) : base(schema, table)
        {
        }

        protected override bool TryParseAttribute(Attribute attribute)
        {
            if (attribute is DataWindowAttribute dataWindow)
            {
                DataObjectName = dataWindow.DataObjectName;
                Processing = dataWindow.Processing;
                return true;
            }
            
            if (attribute is DwFilterAttribute dwFilter)
            {
                FilterExpression = dwFilter.Expression;
                return true;
            }
            
            if (attribute is DwSortAttribute dwSort)
            {
                SortExpression = dwSort.Expression;
                return true;
            }
            
            if (attribute is DwGroupByAttribute dwGroupBy)
            {
                // Duplicate levels throw here rather than being merged.
                _groups.Add(dwGroupBy.Level, new DwGroupInfo(dwGroupBy));
                return true;
            }
            
            if (attribute is DwSelectAttribute dwSelect)
            {
                Select = dwSelect.Select;
                return true;
            }
            
            if (attribute is DwProcedureAttribute dwProcedure)
            {
                // The procedure name goes into Select, so when select and procedure attributes are
                // both present the one parsed last decides Select.
                Select = dwProcedure.Procedure;
                IsProcedure = true;
                ProcedureParameters = dwProcedure.Parameters;
                return true;
            }
            
            if (attribute is DwParameterAttribute dwParameter)
            {
                // Add throws on a repeated parameter name.
                _arguments.Add(dwParameter.Name, dwParameter.DataType);
                return false;
            }

            if (attribute is DwKeyModificationStrategyAttribute dwKeyModification)
            {
                UpdateSqlStrategy = dwKeyModification.SqlStrategy;
                return false;
            }
            
            if (attribute is DwUpdateAttribute dwUpdate)
            {
                // Later update attributes for an already registered action are ignored.
                if (!_updateMethods.ContainsKey(dwUpdate.Action))
                {
                    _updateMethods.Add(dwUpdate.Action, new DwUpdateInfo(dwUpdate));
                }

                return false;
            }
            
            if (attribute is DwUpdateParameterAttribute dwUpdateParameter)
            {
                // With no registered update method for this action the parameter is dropped.
                if (_updateMethods.TryGetValue(dwUpdateParameter.Action, out DwUpdateInfo dwUpdateInfo))
                {
                    dwUpdateInfo.AddUpdateArgument(dwUpdateParameter);
                }

                return false;
            }

            if (attribute is DwTemplateAttribute dwTemplate)
            {
                _templates.Add(new DwTemplateInfo(dwTemplate));
                return false;
            }
            
            if (attribute is DwDataAttribute dwData)
            {
                // Falls through to the final return false.
                IsDataDefinied = true;
                DataProviderType = dwData.DataProviderType;
            }

            return false;
        }
        
        public string DataObjectName { get; private set; }

        public DwStyle Processing { get; private set; }

        public string Select { get; private set; }

        public string FilterExpression { get; private set; }

        public string SortExpression { get; private set; }
        
        public IReadOnlyDictionary<int, DwGroupInfo> Groups => _groups;
        
        public IReadOnlyDictionary<string, Type> Arguments => _arguments;
        
        public UpdateSqlStrategy UpdateSqlStrategy { get; private set; }

        public bool IsProcedure { get; set; }

        public IReadOnlyDictionary<DwUpdateAction, DwUpdateInfo> UpdateMethods => _updateMethods;

        public IReadOnlyList<DwTemplateInfo> Templates => _templates;

        public bool IsDataDefinied { get; private set; }

        public Type DataProviderType { get; private set; }

        public string ProcedureParameters { get; private set; }
    }
}
