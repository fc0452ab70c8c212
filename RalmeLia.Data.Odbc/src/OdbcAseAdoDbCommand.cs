/*
 * Binds parameters for ASE statements and runs them in parse-only mode. BuildNoExecCommandText
 * puts set showplan on and set noexec on before the statement and the matching off statements
 * after it, so the server compiles the batch without running it. Both ExecuteParseOnly variants
 * defer to the base class. If the base class throws, they send a separate set showplan off and set
 * noexec off and then rethrow. A batch that stops early never reaches its own closing off
 * statements, so without this step noexec would stay on for the session.
 */
using System;
using System.Collections.Generic;

using RalmeLia.Commons;
using System.Diagnostics.CodeAnalysis;

using System.Data;
using System.Text;
using System.Threading.Tasks;
using System.Threading;
using System.Data.Common;

namespace RalmeLia.Data.Odbc
{
    internal class OdbcAseAdoDbCommand : OdbcAdoDbCommandBase
    {
        public OdbcAseAdoDbCommand(string sqlText, IEnumerable<IAdoDbParameter> parameters, bool addExceptionToTransaction,
            CommandType commandType = CommandType.Text)
            : base(sqlText, parameters, addExceptionToTransaction, commandType)
        {
        }

        /// <summary>
        /// Catches every exception type, including ones raised before the statement reached the
        /// server, so the reset runs in all failure cases.
        /// </summary>
        public override void ExecuteParseOnly(DataContext dataContext)
        {
            try
            {
                base.ExecuteParseOnly(dataContext);
            }
            catch (Exception exception)
            {
                // A new command from CreateCommand carries only the reset text. If this reset
                // throws, its exception propagates in place of the original one.
                DbCommand? command = this.CreateCommand(dataContext);
                command.CommandText = "set showplan off \n set noexec off";
                command.ExecuteNonQuery()
                ;
                // A bare throw rethrows the original exception with its stack trace intact, so
                // callers still see the parse error after the reset.
                throw;
            }
        }

        public override async Task ExecuteParseOnlyAsync(DataContext dataContext, CancellationToken cancellationToken = default(CancellationToken))
        {
            try
            {
                // The task is awaited, so a statement that fails while it runs also reaches this
                // catch and runs the reset.
                await base.ExecuteParseOnlyAsync(dataContext, cancellationToken);
            }
            catch (Exception exception)
            {
                DbCommand? command = this.CreateCommand(dataContext);
                command.CommandText = "set showplan off \n set noexec off";
                await command.ExecuteNonQueryAsync(cancellationToken);
                throw;
            }
        }

        /// <summary>
        /// AppendLine joins the parts, so for commandText select 1 the result is five lines ending
        /// in Environment.NewLine: set showplan on, set noexec on, select 1, set showplan off, set
        /// noexec off.
        /// </summary>
        protected override string BuildNoExecCommandText(DataContext context, string commandText)
        {
            StringBuilder? sb = new StringBuilder();

            sb.AppendLine("set showplan on");
            sb.AppendLine("set noexec on");
            sb.AppendLine(commandText);
            sb.AppendLine("set showplan off");
            sb.AppendLine("set noexec off");

            return sb.ToString();
        }

        protected override void AddNoMappingParameter(IDbCommand command, IAdoDbParameter adoDbParameter)
        {
            Check.NotNull(command, nameof(command));
            Check.NotNull(adoDbParameter, nameof(adoDbParameter));

            IDbDataParameter? sqlParameter = command.CreateParameter();

            sqlParameter.ParameterName = adoDbParameter.ParameterName;
            sqlParameter.Direction = adoDbParameter.Direction;

            // A null value is sent as DBNull with an AnsiString type, which gives the driver a
            // concrete type. A non-null value keeps whatever DbType the parameter infers from it.
            if (adoDbParameter.Value == null)
            {
                sqlParameter.Value = DBNull.Value;
                sqlParameter.DbType = DbType.AnsiString;
            }
            else
            {
                sqlParameter.Value = adoDbParameter.Value;
            }

            command.Parameters.Add(sqlParameter);
        }

        /// <summary>
        /// Returns the parameter name unchanged unless the value is a non-null decimal and the
        /// command is not a stored procedure. In that case it wraps the name in an ASE convert with
        /// an explicit type.
        /// </summary>
        private string BuildParameterSql([NotNull] IAdoDbParameter adoDbParameter, [NotNull] ITypeMapper mapper)
        {
            var sqlParameter = adoDbParameter.ParameterName;
            var clrType = Nullable.GetUnderlyingType(adoDbParameter.ClrType) ?? adoDbParameter.ClrType;

            if (adoDbParameter.Value == null || CommandType == CommandType.StoredProcedure ||
                Type.GetTypeCode(clrType) != TypeCode.Decimal)
            {
                return sqlParameter;
            }

            // An explicit TypeName takes precedence: for @p with TypeName money the result is
            // convert(money, @p).
            if (!string.IsNullOrWhiteSpace(adoDbParameter.TypeName))
            {
                sqlParameter = $"convert({adoDbParameter.TypeName}, {adoDbParameter.ParameterName})";
            }
            else
            {
                // Otherwise precision and scale come from the decimal literal text. For 123.45 the
                // parts are 123 and 45, giving convert(decimal(5, 2), @p). For 0.25 the lone
                // leading zero is not counted, giving decimal(2, 2). For 42 there is no dot,
                // giving decimal(2).
                var literalParts = mapper.FindMapping(typeof(decimal)).GenerateSqlLiteral(adoDbParameter.Value)
                    .Split('.');
                if (literalParts.Length == 2)
                {
                    var precision = literalParts[0].Equals("0")
                        ? literalParts[1].Length
                        : literalParts[0].Length + literalParts[1].Length;
                    var scale = literalParts[1].Length;
                    sqlParameter = $"convert(decimal({precision}, {scale}), {sqlParameter})";
                }
                else
                {
                    sqlParameter = $"convert(decimal({literalParts[0].Length}), {sqlParameter})";
                }
            }

            return sqlParameter;
        }
    }
}
