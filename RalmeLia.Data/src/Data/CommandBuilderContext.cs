/*
 * Accumulates one command's SQL text, ADO parameters and result-set mappings. The collections are
 * created once and only ever cleared, so views handed out through SqlBuilder, AdoDbParameters and
 * ResultSetMappings stay attached to it after Reset.
 */
using System.Collections.Generic;
using System.Text;

namespace RalmeLia.Data
{
    internal class CommandBuilderContext
    {
        private readonly List<IAdoDbParameter> _parameters;
        private readonly List<ResultSetMapping> _resultSetMappings;

        public CommandBuilderContext()
        {
            SqlBuilder = new StringBuilder();
            _parameters = new List<IAdoDbParameter>();
            _resultSetMappings = new List<ResultSetMapping>();
        }

        public void Reset()
        {
            SqlBuilder.Clear();
            _parameters.Clear();
            _resultSetMappings.Clear();
        }

        public StringBuilder SqlBuilder { get; }
        public IReadOnlyList<IAdoDbParameter> AdoDbParameters => _parameters;
        public IReadOnlyList<ResultSetMapping> ResultSetMappings => _resultSetMappings;

        /// <summary>
        /// With no mapping added, NoResultSet is returned rather than null.
        /// </summary>
        public ResultSetMapping FirstOrDefaultResultSetMapping => _resultSetMappings.Count > 0 ? _resultSetMappings[0] : ResultSetMapping.NoResultSet;

        public void AddParameter(string name, object value, System.Type clrType, System.Data.ParameterDirection diretion = System.Data.ParameterDirection.Input) =>
            _parameters.Add(new AdoDbParameter(name, value, clrType, diretion));

        public void AddParameter(string name, object value, System.Type clrType, System.Data.ParameterDirection direction, string typeName, ValueConverter valueConverter)
        {
            // This overload builds the parameter with fixed extra constructor arguments and sets
            // the converter afterwards; the other passes only name, value, type and direction.
            var adoDbParameter = new AdoDbParameter(name, value, clrType, direction, typeName, 0, 0, -1);
            adoDbParameter.ValueConverter = valueConverter;
            _parameters.Add(adoDbParameter);
        }

        public void AddResultSetMapping(ResultSetMapping resultSetMapping) => _resultSetMappings.Add(resultSetMapping);
    }
}
