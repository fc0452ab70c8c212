/*
 * Wraps another SQL generation helper and passes each property and method straight through. The
 * one change is that a question mark also counts as a parameter placeholder. The procedure parser
 * hands this wrapper, rather than the provider's own helper, to the procedure and function syntax
 * parsers, so ? markers are recognised alongside the provider's own marker.
 */
using System.Text;
using RalmeLia.Data;

namespace PowerScript.Bridge;

internal class PbSqlGenerateHelper : ISqlGenerationHelper
{
    /// <summary>
    /// Every member reads through this field, so it must be non-null before any call.
    /// </summary>
    private readonly ISqlGenerationHelper _helper;

    public PbSqlGenerateHelper(ISqlGenerationHelper helper)
    {
        _helper = helper;
    }

    /// <summary>
    /// Syntax characters and terminators come from the wrapped helper unchanged, so the provider's
    /// own SQL conventions still apply.
    /// </summary>
    public char ParameterIdentifier => _helper.ParameterIdentifier;

    public string OutputParameterPlacehold => _helper.OutputParameterPlacehold;

    public string SqlBegin => _helper.SqlBegin;

    public string SqlEnd => _helper.SqlEnd;

    public string StatementTerminator => _helper.StatementTerminator;

    public string BatchTerminator => _helper.BatchTerminator;

    public bool IsParameterPlaceholder(char c)
    {
        // Accepts ? in addition to whatever the wrapped helper reports, so any character the inner
        // helper accepts stays accepted.
        return _helper.IsParameterPlaceholder(c) || c is '?';
    }

    public string DelimitIdentifier(string identifier)
    {
        return _helper.DelimitIdentifier(identifier);
    }

    public void DelimitIdentifier(StringBuilder builder, string identifier)
    {
        _helper.DelimitIdentifier(builder, identifier);
    }

    public string DelimitIdentifier(string name, string schema)
    {
        return _helper.DelimitIdentifier(name, schema);
    }

    public void DelimitIdentifier(StringBuilder builder, string name, string schema)
    {
        _helper.DelimitIdentifier(builder, name, schema);
    }

    public string EscapeIdentifier(string identifier)
    {
        return _helper.EscapeIdentifier(identifier);
    }

    public void EscapeIdentifier(StringBuilder builder, string identifier)
    {
        _helper.EscapeIdentifier(builder, identifier);
    }

    public string EscapeLiteral(string literal)
    {
        return _helper.EscapeLiteral(literal);
    }

    public void EscapeLiteral(StringBuilder builder, string literal)
    {
        _helper.EscapeLiteral(builder, literal);
    }

    public string GenerateParameterName(string name)
    {
        return _helper.GenerateParameterName(name);
    }

    public void GenerateParameterName(StringBuilder builder, string name)
    {
        _helper.GenerateParameterName(builder, name);
    }

    public string GenerateProcedureQuery(string procedure, string parameters)
    {
        return _helper.GenerateProcedureQuery(procedure, parameters);
    }

    public bool IsDelimitIdentifier(string left, string right)
    {
        return _helper.IsDelimitIdentifier(left, right);
    }

    public string RemoveDelimitIdentifier(string objectName)
    {
        return _helper.RemoveDelimitIdentifier(objectName);
    }
}
