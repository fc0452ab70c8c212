/*
 * Base for command builders that write into a CommandBuilderContext they do not own. Its helpers
 * append SQL text, parameters and result-set mappings to that context and its read-only members
 * expose it, so builders given the same context, as BatchCommandBuilder does with its model and
 * SQL builders, build one shared command.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;

namespace RalmeLia.Data
{
    abstract class CommandBuilder
    {
        protected readonly DataContext _dataContext;
        private readonly CommandBuilderContext _builderContext;

        /// <summary>
        /// CommandBuilder 생성자
        /// </summary>
        /// <param name="dataContext">컨텍스트</param>
        /// <param name="builderContext"></param>
        protected CommandBuilder(DataContext dataContext,
            CommandBuilderContext builderContext)
        {
            _dataContext = dataContext;
            _builderContext = builderContext;
        }

        /// <summary>
        /// Clears the shared context in place, so it also removes SQL and parameters written
        /// through any other builder sharing it.
        /// </summary>
        protected void Init()
        {
            _builderContext.Reset();
        }

        public string BuiltSql => _builderContext.SqlBuilder.ToString();
        public StringBuilder SqlBuilder => _builderContext.SqlBuilder;
        public IReadOnlyList<ResultSetMapping> ResultSetMappings => _builderContext.ResultSetMappings;

        public ResultSetMapping FirstOrDefaultResultSetMapping => _builderContext.FirstOrDefaultResultSetMapping;

        protected void AppendSql(string rawSql) => SqlBuilder.Append(rawSql);
        protected void AddResultSetMapping(ResultSetMapping resultSetMapping) => _builderContext.AddResultSetMapping(resultSetMapping);
        protected void AddParameter(string name, object value, Type clrType, ParameterDirection diretion = ParameterDirection.Input) => _builderContext.AddParameter(name, value, clrType, diretion);

        protected void AddParameter(string name, object value, Type clrType, ParameterDirection direction, string typeName, ValueConverter valueConverter)
            => _builderContext.AddParameter(name, value, clrType, direction, typeName, valueConverter);

        /// <summary>
        /// Only name, value and ClrType are copied and the direction is forced to Input; a type
        /// name or value converter on the source parameter is not carried over.
        /// </summary>
        protected void AddParameters(IEnumerable<IAdoDbParameter> parameters)
        {
            foreach (var parameter in parameters)
            {
                _builderContext.AddParameter(parameter.ParameterName, parameter.Value, parameter.ClrType, ParameterDirection.Input);
            }

        }

        public IEnumerable<IAdoDbParameter> GetAdoDbParameters() => _builderContext.AdoDbParameters;
    }
}
