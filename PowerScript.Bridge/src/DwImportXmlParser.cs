/*
 * Reads XML import settings into an import node: Trace as a plain bool, TraceFile as a raw string,
 * and UseTemplate as a string expression on the node's expression manager.
 */
using DallaVo.Data;
using RalmeLia.Data;

namespace PowerScript.Bridge;

/// <inheritdoc />
internal class DwImportXmlParser : DwNodeParser<IDwImportXml>
{
    /// <inheritdoc />
    public override IDwImportXml Parse(string syntax)
    {
        var result = new DwImportXml(new DwExpressionManager(null));
        TryParse(syntax, result);
        return result;
    }

    /// <inheritdoc />
    public override bool TryParse(DwSyntaxTree syntaxTree, IDwImportXml node)
    {
        var result = (DwImportXml)node;

        result.Trace = syntaxTree.GetValue<bool>(nameof(IDwImportXml.Trace));
        // TraceFile is stored as the raw value, with no expression wrapping or conversion.
        result.TraceFile = syntaxTree.GetValue(nameof(IDwImportXml.TraceFile));
        result.UseTemplate = ParseExprNode<string>(syntaxTree.GetValue(nameof(IDwImportXml.UseTemplate)), result.ExprManager);

        return true;
    }
}
