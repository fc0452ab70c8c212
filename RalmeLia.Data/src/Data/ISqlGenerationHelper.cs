/*
 * Abstracts the dialect-specific pieces of SQL text generation: the parameter prefix, statement
 * and batch terminators, literal and identifier escaping, identifier delimiting with an optional
 * schema, and stored-procedure call text. Each string-returning method has a twin that appends to
 * a caller's StringBuilder, so generators can build a whole statement in one buffer.
 */
using System.Text;

namespace RalmeLia.Data;

public interface ISqlGenerationHelper
{
    /// <summary>
    /// Single character that prefixes parameter names in generated SQL.
    /// </summary>
    char ParameterIdentifier { get; }

    string OutputParameterPlacehold { get; }

    string SqlBegin { get; }

    string SqlEnd { get; }

    bool IsDelimitIdentifier(string left, string right);

    /// <summary>
    /// Lets a scanner test one character at a time for the start of a parameter reference.
    /// </summary>
    bool IsParameterPlaceholder(char c);

    string StatementTerminator { get; }

    string BatchTerminator { get; }

    string GenerateParameterName(string name);

    /// <summary>
    /// Appends into the supplied builder instead of returning a new string; the other paired
    /// overloads follow the same pattern.
    /// </summary>
    void GenerateParameterName(StringBuilder builder, string name);

    string EscapeLiteral(string literal);

    void EscapeLiteral(StringBuilder builder, string literal);

    string EscapeIdentifier(string identifier);

    void EscapeIdentifier(StringBuilder builder, string identifier);

    string DelimitIdentifier(string identifier);

    void DelimitIdentifier(StringBuilder builder, string identifier);

    /// <summary>
    /// Delimits a name qualified by a schema, in contrast to the single-identifier overload.
    /// </summary>
    string DelimitIdentifier(string name, string schema);

    void DelimitIdentifier(StringBuilder builder, string name, string schema);

    /// <summary>
    /// Builds procedure call text from the procedure name and an already formatted parameter
    /// string.
    /// </summary>
    string GenerateProcedureQuery(string procedure, string parameters);

    // 移除标识符开始和结束 [ ]
    string RemoveDelimitIdentifier(string objectName);
}
