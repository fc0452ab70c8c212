/*
 * Oracle SQL text conventions: named parameters take a colon prefix, anonymous placeholders are
 * rejected and procedure calls are wrapped in a PL/SQL begin/end block.
 */
namespace RalmeLia.Data.Oracle;

public class OracleSqlGenerationHelper : SqlGenerationHelper, ISqlGenerationHelper
{
    public OracleSqlGenerationHelper()
    {
    }

    public OracleSqlGenerationHelper(IDataContextOptions options) : base(options)
    {
    }

    /// <summary>
    /// This field is static and writable, so changing it affects the ParameterIdentifier of every
    /// instance.
    /// </summary>
    internal static char PARAMETERIDENTIFIER = ':';
    public override char ParameterIdentifier { get => PARAMETERIDENTIFIER; }
    public override string SqlBegin { get => "begin \n"; }
    public override string SqlEnd { get => $" end{StatementTerminator}"; }

    /// <summary>
    /// For example, procedure p with parameters :a, :b becomes begin, a newline and p(:a, :b);
    /// followed by end and StatementTerminator. Blank parameters leave out the parentheses, and a
    /// blank procedure is returned unchanged.
    /// </summary>
    public override string GenerateProcedureQuery(string procedure, string parameters)
	{
		if (!string.IsNullOrWhiteSpace(procedure))
		{
			if (!string.IsNullOrWhiteSpace(parameters))
			{
				procedure += $"({parameters})";
			}
			procedure += ";";
			return SqlBegin + procedure + SqlEnd;
		}
		return procedure;
	}

	public override bool IsParameterPlaceholder(char c)
	{
		return false; //no anonymous parameters allowed
	}
}
