/*
 * Supplies the ASE-over-ODBC pieces of the provider: commands, data visitors, result sets, and the
 * ODBC escape syntax for stored-procedure calls. CreateResultSet and CreateDataVisitor cast the
 * command and reader to their ODBC types. They therefore expect objects made by the ODBC driver
 * and throw InvalidCastException for anything else.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Odbc;
using System.Linq;
using System.Text;

namespace RalmeLia.Data.Odbc
{
    internal class OdbcAseAdoDbProvider : AdoDbProvider
    {
        public OdbcAseAdoDbProvider(DataContext dataContext) : base(dataContext)
        {
        }

        protected override IAdoDbResultSet<TModel> CreateResultSet<TModel>(IDbCommand command, IDataReader reader, IEnumerable<IAdoDbParameter> parameters)
        {
            var dataVisitor = new OdbcAseAdoDbDataVisitor((OdbcCommand)command, (OdbcDataReader)reader, parameters, _dataContext!.ContextOptions);
            // A new type mapper is built for each result set from the same context options.
            var typeMapper = new OdbcAseTypeMapper(_dataContext.ContextOptions);

            return new OdbcAseAdoDbResultSet<TModel>(dataVisitor, typeMapper, _dataContext.ContextOptions!.TrimSpaces);
        }

        protected override IAdoDbDataVisitor CreateDataVisitor(IDbCommand command, IDataReader reader, IEnumerable<IAdoDbParameter> parameters)
        {
            return new OdbcAseAdoDbDataVisitor((OdbcCommand)command, (OdbcDataReader)reader, parameters, _dataContext!.ContextOptions);
        }

        protected override IAdoDbCommand CreateAdoDbCommand(string sqlText, IEnumerable<IAdoDbParameter> parameters, CommandType commandType = CommandType.Text, bool addExceptionToTransaction = true)
        {
            return new OdbcAseAdoDbCommand(sqlText, parameters, addExceptionToTransaction, commandType);
        }

        /// <summary>
        /// Builds an ODBC call escape and reorders the parameters to match its positional ?
        /// markers. For sp_demo with a return value r and inputs a and b, the text becomes {?=call
        /// sp_demo ( ? , ? )} and parameters becomes [r, a, b]. With no parameters the result is
        /// {call sp_demo} and the list is left untouched.
        /// </summary>
        public override string GenerateSqlProcedureLiteral(string sql, ref IEnumerable<IAdoDbParameter> parameters)
        {
            if (parameters.Count() < 1)
            {
                return "{call " + sql + "}";
            }

            IList<IAdoDbParameter> newParameters = new List<IAdoDbParameter>();
            StringBuilder? sb = new("call " + sql + " (");
            bool insertComa = false;

            foreach (IAdoDbParameter adoParameter in parameters)
            {
                if (adoParameter.Direction == ParameterDirection.ReturnValue)
                {
                    // Cannot specify parameters with the procedure syntax 
                    // when a return value is desired. So we'll have to call 
                    // the procedure with a SQL statement. Something like
                    // {? = call sp_demo1}

                    sb.Insert(0, "?=");
                    // Placed first so its binding lines up with the leading ?= marker.
                    newParameters.Insert(0, adoParameter);
                    continue;
                }

                if (insertComa)
                {
                    sb.Append(",");
                }

                sb.Append(" ? ");
                newParameters.Add(adoParameter);

                insertComa = true;
            }

            // Replaces the caller's sequence through the ref parameter. Binding must use this
            // list, not the original order.
            parameters = newParameters;
            sql = sb.Append(")").ToString();

            return "{" + sql + "}";
        }
    }
}
