/*
 * Adapts a command for HANA over ODBC. Parse-only runs put explain plan for in front of the
 * statement, so HANA checks it without running it. Statements that do not start with select or
 * call are rewritten while their parameters are created. Each scalar parameter is added to the
 * command and adds one header fragment. The fragments are then joined into an anonymous do block
 * for text commands, or into a call statement for stored procedures, and the result replaces
 * CommandText. PreCreateCommand and CreateParameters both read IsRegenerateSql, which is worked
 * out again from SqlText on every read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.Odbc;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace RalmeLia.Data.Odbc
{
    internal class OdbcHanaAdoDbCommand : OdbcAdoDbCommandBase
    {
        public OdbcHanaAdoDbCommand(string sqlText, IEnumerable<IAdoDbParameter> parameters,
            bool addExceptionToTransaction, CommandType commandType = CommandType.Text) :
            base(sqlText, parameters, addExceptionToTransaction, commandType)
        {
        }

        public override void ExecuteParseOnly(DataContext dataContext)
        {
            try
            {
                base.ExecuteParseOnly(dataContext);
            }
            catch
            {
                throw;
            }
        }

        public override Task ExecuteParseOnlyAsync(DataContext dataContext,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            // Only exceptions the base throws before it returns its task pass through this block;
            // a fault inside the returned task reaches the caller when the task is awaited.
            try
            {
                return base.ExecuteParseOnlyAsync(dataContext, cancellationToken);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Example: "select * from t" becomes "explain plan for", a line break, "select * from t"
        /// and a final line break, because AppendLine adds Environment.NewLine after each part.
        /// </summary>
        protected override string BuildNoExecCommandText(DataContext context, string commandText)
        {
            StringBuilder strBld = new StringBuilder();
            //As HANA translates the SQL into a procedure, we need to first analyze a procedure in order to
            //get a FMTONLY-like return value
            //as another alternative we use explain plan for since that does not run the procedure but also parses
            //the statment as effectively as it would do in exec-mode

            strBld.AppendLine("explain plan for");
            strBld.AppendLine(commandText);

            return strBld.ToString();
        }

        protected override void PreCreateCommand(DataContext dataContext)
        {
            // Statements that will be rewritten skip the base preparation, because
            // CreateParameters produces their final text.
            if (!IsRegenerateSql)
                base.PreCreateCommand(dataContext);
        }

        protected override void CreateParameters(DataContext dataContext, IDbCommand command)
        {
            // With no parameter list the text stays as it is, even for a statement that would be
            // rewritten. An empty list still goes through the rewrite, so an update becomes "do ()
            // begin", a line break, the text with its terminator, and "end".
            if (Parameters == null)
            {
                return;
            }

            bool isRegenerateSql = IsRegenerateSql;
            StringBuilder sqlExecBuilder = new StringBuilder();

            var sqlHelper = (OdbcSqlGenerationHelperBase)dataContext.AdoDbSqlProvider.SqlGenerationHelper;
            ITypeMapper typeMapper = dataContext.AdoDbSqlProvider.TypeMapper;

            foreach (IAdoDbParameter sqlParameter in Parameters)
            {
                // Any collection except string and byte[] becomes an array parameter; such
                // parameters add no header fragment, even when the text is rewritten.
                if (typeof(IEnumerable).IsAssignableFrom(sqlParameter.ClrType) && sqlParameter.ClrType != typeof(string)
                    && sqlParameter.ClrType != typeof(byte[]))
                {
                    CreateArrayParameter(command, typeMapper, sqlParameter, (IEnumerable)sqlParameter.Value);
                }
                else
                {
                    TypeMapping typeMapping;

                    // An explicit type name wins over the CLR type when choosing the mapping.
                    if (!string.IsNullOrWhiteSpace(sqlParameter.TypeName))
                    {
                        typeMapping = typeMapper.FindMapping(sqlParameter.TypeName);
                    }
                    else
                    {
                        typeMapping = typeMapper.FindMapping(sqlParameter.ClrType);
                    }

                    if (typeMapping != null)
                    {
                        AdoDbParameterBuilder.AddDbParameter((DbCommand)command, typeMapping, sqlParameter);
                    }
                    else
                    {
                        AdoDbParameterBuilder.AddDbParameter((DbCommand)command, sqlParameter);
                    }

                    if (isRegenerateSql)
                    {
                        // The parameter just added is taken to be the last one in the collection,
                        // so this relies on AddDbParameter appending exactly one.
                        DbParameter odbcParameter = (DbParameter)command.Parameters[command.Parameters.Count - 1];
                        GenerateSqlHeader(typeMapping, odbcParameter, sqlExecBuilder, sqlHelper);
                    }
                }
            }

            if (isRegenerateSql)
            {
                command.CommandText = RegenerateSql(sqlExecBuilder, command, sqlHelper);
            }
        }

        /// <summary>
        /// For a text command the fragment is the direction, the bare name, the type name, "=&gt;",
        /// the helper's placeholder and a comma, for example "in id INTEGER =&gt;" then the
        /// placeholder and ",". For a stored procedure the fragment keeps only the name, "=&gt;"
        /// and the placeholder.
        /// </summary>
        void GenerateSqlHeader(TypeMapping typeMapping, DbParameter dbParameter, StringBuilder sqlBuilder,
            OdbcSqlGenerationHelperBase helper)
        {
            if (CommandType != CommandType.StoredProcedure)
            {
                sqlBuilder.Append(GetDbParameterDirection(dbParameter.Direction)).Append(" ");
            }

            string parameterName = dbParameter.ParameterName;
            // One leading character is removed, and only when it equals the helper's parameter
            // identifier; any other name is kept whole.
            if (parameterName.StartsWith(helper.ParameterIdentifier.ToString()))
            {
                parameterName = parameterName.Remove(0, 1);
            }

            sqlBuilder.Append(parameterName).Append(" ");

            if (CommandType != CommandType.StoredProcedure)
            {
                // HANA mappings rebuild the type name from the actual parameter, while other
                // mappings give their fixed DbTypeName.
                if (typeMapping is IOdbcHanaTypeMapping hanaTypeMapping)
                {
                    sqlBuilder.Append(hanaTypeMapping.ReBuildDbTypeName(dbParameter)).Append(" ");
                }
                else
                {
                    sqlBuilder.Append(typeMapping.DbTypeName).Append(" ");
                }
            }
            sqlBuilder.Append("=>").Append(helper.ParameterPlaceholder);
            sqlBuilder.Append(",");
        }

        string RegenerateSql(StringBuilder sqlBuilder, IDbCommand command, ISqlGenerationHelper helper)
        {
            // Drops the comma left by the last fragment; the length check keeps Remove from
            // failing when no fragment was written.
            if (sqlBuilder.Length > 0)
            {
                sqlBuilder.Remove(sqlBuilder.Length - 1, 1);
            }

            if (CommandType != CommandType.StoredProcedure)
            {
                RegenerateUpdateSql(sqlBuilder, command, helper);
            }
            else
            {
                RegenerateProcedureSql(sqlBuilder, command);
            }

            return sqlBuilder.ToString();
        }

        void RegenerateUpdateSql(StringBuilder sqlBuilder, IDbCommand command, ISqlGenerationHelper helper)
        {
            sqlBuilder.Insert(0, "do (");
            sqlBuilder.AppendLine(") begin");

            string trimmedCommandText = command.CommandText.Trim();
            // The terminator is added only when it is missing; when it is already there, the
            // untrimmed original text is appended instead.
            if (!trimmedCommandText.EndsWith(helper.StatementTerminator))
            {
                sqlBuilder.Append(trimmedCommandText).AppendLine(helper.StatementTerminator);
            }
            else
            {
                sqlBuilder.AppendLine(command.CommandText);
            }

            sqlBuilder.Append("end");
        }

        void RegenerateProcedureSql(StringBuilder sqlBuilder, IDbCommand command)
        {
            // Order matters: the fragments are put in parentheses first, then the procedure name
            // and "call " go in front, so a procedure p gives "call p(" plus the fragments plus
            // ")".
            sqlBuilder.Insert(0, SqlCharacters.OpenParentheses).Append(SqlCharacters.CloseParentheses);
            sqlBuilder.Insert(0, command.CommandText).Insert(0, "call ");
        }

        string GetDbParameterDirection(ParameterDirection paramDirection)
        {
            // ReturnValue, and any direction not listed below, falls back to "in".
            string dbDirection = "in";
            switch (paramDirection)
            {
                case ParameterDirection.Input:
                    dbDirection = "in";
                    break;
                case ParameterDirection.Output:
                    dbDirection = "out";
                    break;
                case ParameterDirection.InputOutput:
                    dbDirection = "inout";
                    break;
            }

            return dbDirection;
        }

        bool IsRegenerateSql
        {
            get
            {
                // The prefix test ignores case and leading whitespace, so " SELECT ..." and "Call
                // p" are left as they are, while insert, update and delete texts and bare
                // procedure names are rewritten.
                return !SqlText.TrimStart()
                           .StartsWith("select", StringComparison.OrdinalIgnoreCase) &&
                       !SqlText.TrimStart().StartsWith("call", StringComparison.OrdinalIgnoreCase);
            }
        }
    }
}
