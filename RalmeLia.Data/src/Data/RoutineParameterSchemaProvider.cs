/*
 * Reads a routine's parameter definitions from the database and turns them into ProcedureSchema
 * objects. The name is split into database, schema, routine name and optional number. Derived
 * classes then query catalog rows for it, and the rows are grouped by object_uniqueidentifier so
 * that each matching routine yields its own schema. Each group's rows are converted into
 * AdoDbParameter objects in row order, and a derived CreateParameterSchema builds the final schema
 * from both the converted and the raw rows. The private helpers read fixed row keys, so
 * QueryParameters must return rows that use those names.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.Encodings.Web;
using System.Threading;
using System.Threading.Tasks;

namespace RalmeLia.Data
{
    internal abstract class RoutineParameterSchemaProvider
    {
        public RoutineParameterSchemaProvider(DataContext dataContext)
        {
            _dataContext = dataContext;
        }

        public IReadOnlyList<ProcedureSchema> GetParameterSchema(string name)
        {
            // An empty query result gives no groups and therefore an empty list. Every schema gets
            // the same FullName, so entries in the list differ only in their parameters.
            var nameInfo = this.ParseName(name);
            var readRoutines = this.QueryParameters(nameInfo, _dataContext.AdoDbSqlProvider.SqlGenerationHelper);
            var groupedRoutines = readRoutines.GroupBy(m => m.GetValue("object_uniqueidentifier"));

            List<ProcedureSchema> procedureSchemas = [];
            foreach (var readRoutine in groupedRoutines)
            {
                var parameters = readRoutine.ToList();
                var adoDbParameters = this.ConvertToAdoDbParameter(parameters);
                var paraemterSchema = this.CreateParameterSchema(nameInfo.FullName, adoDbParameters, parameters);
                procedureSchemas.Add(paraemterSchema);
            }

            return procedureSchemas;
        }

        public async Task<IReadOnlyList<ProcedureSchema>> GetParameterSchemaAsync(string name, CancellationToken cancellationToken)
        {
            var nameInfo = this.ParseName(name);
            var readRoutines = await this.QueryParametersAsync(nameInfo, _dataContext.AdoDbSqlProvider.SqlGenerationHelper, cancellationToken);
            var groupedRoutines = readRoutines.GroupBy(m => m.GetValue("object_uniqueidentifier"));

            List<ProcedureSchema> procedureSchemas = new List<ProcedureSchema>();
            foreach (var readRoutine in groupedRoutines)
            {
                var parameters = readRoutine.ToList();
                var adoDbParameters = this.ConvertToAdoDbParameter(parameters);
                var paraemterSchema = this.CreateParameterSchema(nameInfo.FullName, adoDbParameters, parameters);
                procedureSchemas.Add(paraemterSchema);
            }

            return procedureSchemas;
        }

        /// <summary>
        /// order advances only for rows that pass the unnamed and return-value filters. It also
        /// advances for a duplicate name that is then dropped, since the first occurrence is kept.
        /// Rows a, unnamed, a, c give a position 0; the second a takes position 1 but is not kept,
        /// and c gets position 2. A parameter with no type mapping gets object as its CLR type.
        /// </summary>
        protected IReadOnlyList<AdoDbParameter> ConvertToAdoDbParameter(IList<DynamicModel> parameters)
        {
            List<AdoDbParameter> list = new List<AdoDbParameter>();

            var order = 0;
            foreach (var parameter in parameters)
            {
                AdoDbParameter adoParameter;
                var paramName = this.GetName(parameter);
                if (string.IsNullOrWhiteSpace(paramName) && IgnoreUnnamedParameter)
                {
                    continue;
                }

                var paramDirection = this.GetDirection(parameter);
                if (SkipReturnParameter && paramDirection == ParameterDirection.ReturnValue)
                {
                    continue;
                }

                var scale = this.GetScale(parameter);
                var precision = this.GetPrecision(parameter);
                var (typeName, mapping) = this.GetParameterType(parameter, precision, scale);

                object defaultValue;
                // defaultValue is passed even when existValue is false; it then holds the raw
                // catalog value or null.
                var existValue = this.TryGetDefaultValue(parameter, mapping, out defaultValue);
                var size = this.GetSize(parameter);

                adoParameter = new AdoDbParameter(paramName, defaultValue, existValue, mapping?.ClrType ?? typeof(object), paramDirection, typeName, precision, scale, order++, size, null);

                if (!list.Any(m => m.ParameterName == adoParameter.ParameterName))
                    list.Add(adoParameter);

            }

            return list;
        }

        protected virtual int GetSize(DynamicModel parameter)
        {
            return 0;
        }

        /// <summary>
        /// Returns true only when a raw default exists, a mapping was found and ChangeDbType
        /// succeeds. A conversion exception is swallowed, and value then keeps the unconverted
        /// catalog value.
        /// </summary>
        protected virtual bool TryGetDefaultValue(DynamicModel parameter, TypeMapping mapping, out object value)
        {
            value = parameter.GetValue("parameter_defaultvalue");

            if (value != null && mapping != null)
            {
                try
                {
                    value = mapping.ChangeDbType(value);
                    return true;
                }
                catch
                {
                }
            }

            return false;
        }

        /// <summary>
        /// The base maps by catalog type name alone, and precision and scale are handed in so
        /// overrides can use them. A null mapping for an unknown name is tolerated by the caller.
        /// </summary>
        protected virtual (string, TypeMapping) GetParameterType(DynamicModel parameter, byte precision, byte scale)
        {
            var typeName = parameter.GetValue<string>("parameter_datatype");
            var mapping = _dataContext.AdoDbSqlProvider.TypeMapper.FindMapping(typeName);

            return new(typeName, mapping);
        }

        /// <summary>
        /// "GetOrders" gives Name and FullName GetOrders. "dbo.GetOrders;2" gives Schema dbo, Name
        /// GetOrders, FullName dbo.GetOrders and Number 2. "db.sales.GetOrders" adds Database db
        /// and gives FullName db.sales.GetOrders. With four or more parts, only the last three are
        /// used.
        /// </summary>
        protected virtual RoutineNameInfo ParseName(string procedureName)
        {
            RoutineNameInfo nameInfo = new RoutineNameInfo();

            string strName = string.Empty;
            var names = procedureName.Split('.');
            if (names.Length == 1)
            {
                strName = names[names.Length - 1].Trim();
            }
            else if (names.Length == 2)
            {
                strName = names[1].Trim();
                nameInfo.Schema = names[0].Trim();

                nameInfo.FullName = nameInfo.Schema;
            }
            else if (names.Length >= 3)
            {
                strName = names[names.Length - 1];
                nameInfo.Schema = names[names.Length - 2];
                nameInfo.Database = names[names.Length - 3];

                nameInfo.FullName = nameInfo.Database + "." + nameInfo.Schema;
            }

            // A number is taken only when exactly one semicolon is present and the text after it
            // parses as an integer; otherwise Number stays -1.
            var temp = strName.Split(';');
            if (temp.Length > 0)
            {
                nameInfo.Name = temp[0].Trim();
                nameInfo.FullName = string.IsNullOrWhiteSpace(nameInfo.FullName) ? nameInfo.Name : nameInfo.FullName + "." + nameInfo.Name;

                if (temp.Length == 2)
                {
                    if (int.TryParse(temp[1], out var num))
                        nameInfo.Number = num;
                }
            }

            return nameInfo;
        }

        /// <summary>
        /// Must return one row per parameter with the keys read in this class:
        /// object_uniqueidentifier, parameter_name, parameter_mode, parameter_datatype,
        /// parameter_precision, parameter_scale and parameter_defaultvalue.
        /// </summary>
        protected abstract IList<DynamicModel> QueryParameters(RoutineNameInfo nameInfo, ISqlGenerationHelper helper);

        protected abstract Task<IList<DynamicModel>> QueryParametersAsync(RoutineNameInfo nameInfo, ISqlGenerationHelper helper, CancellationToken cancellationToken);

        protected abstract ProcedureSchema CreateParameterSchema(string name, IReadOnlyList<AdoDbParameter> adoDbParameters, IReadOnlyList<DynamicModel> dbParameters);

        protected readonly DataContext _dataContext;

        /// <summary>
        /// When true, rows without a usable name are skipped before any other processing.
        /// </summary>
        protected virtual bool IgnoreUnnamedParameter => true;

        /// <summary>
        /// When true, return-value rows are left out of the converted list.
        /// </summary>
        protected virtual bool SkipReturnParameter => false;

        #region Parameter
        /// <summary>
        /// A missing, non-numeric or out-of-range value parses to 0; the same holds for GetScale.
        /// </summary>
        private byte GetPrecision(DynamicModel parameter)
        {
            byte.TryParse(parameter.GetValue("parameter_precision")?.ToString(), out var precision);
            return precision;
        }

        private byte GetScale(DynamicModel parameter)
        {
            byte.TryParse(parameter.GetValue("parameter_scale")?.ToString(), out var scale);
            return scale;
        }

        /// <summary>
        /// A name that lacks the provider's parameter identifier prefix is passed through
        /// GenerateParameterName; a blank name is returned as it is.
        /// </summary>
        private string GetName(DynamicModel parameter)
        {
            var helper = _dataContext.AdoDbSqlProvider.SqlGenerationHelper;
            var name = parameter.GetValue<string>("parameter_name");
            if (!string.IsNullOrWhiteSpace(name))
            {
                if (!name.StartsWith(helper.ParameterIdentifier.ToString() ?? ""))
                    name = helper.GenerateParameterName(name);
            }
            return name;
        }

        /// <summary>
        /// The mode text is compared in lowercase; empty or unrecognised values, "in" included,
        /// fall back to Input.
        /// </summary>
        private ParameterDirection GetDirection(DynamicModel parameter)
        {
            var isOuput = parameter.GetValue<string>("parameter_mode");
            var direction = ParameterDirection.Input;
            if (!string.IsNullOrWhiteSpace(isOuput))
            {
                switch (isOuput.ToLower())
                {
                    case "out":
                    case "output":
                        direction = ParameterDirection.Output;
                        break;
                    case "inout":
                    case "in/out":
                    case "inputoutput":
                        direction = ParameterDirection.InputOutput;
                        break;
                    case "returnvalue":
                    case "return":
                        direction = ParameterDirection.ReturnValue;
                        break;
                    default:
                        break;
                }
            }

            return direction;
        }
        #endregion
    }
}
