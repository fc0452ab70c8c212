/*
 * Builds Informix statements that call stored procedures, and marks parameters with '@'.
 */
namespace RalmeLia.Data.Informix
{
    public class InformixSqlGenerationHelper : SqlGenerationHelper, ISqlGenerationHelper
    {
        public InformixSqlGenerationHelper()
        { }

        public InformixSqlGenerationHelper(IDataContextOptions options) : base(options)
        { }

        public override char ParameterIdentifier { get { return '@'; } }

        /// <summary>
        /// With procedure "p" and parameters "a, b" this returns "execute procedure p( a, b )";
        /// blank parameters give "execute procedure p()", and a null, empty or whitespace procedure
        /// is returned unchanged.
        /// </summary>
        public override string GenerateProcedureQuery(string procedure, string parameters)
        {
            if (!string.IsNullOrWhiteSpace(procedure))
            {
                if (!string.IsNullOrWhiteSpace(parameters))
                {
                    return "execute procedure " + procedure + "( " + parameters + " )";
                }
                else
                {
                    return "execute procedure " + procedure + "()";
                }
            }
            else
                return procedure;
        }

    }
}
