/*
 * Turns each item of a syntax tree into one array slot, in order. Null literals become null, other
 * items become their Name after TrimPbEscapeCharacter, and a null Name stays null.
 */
using System;
using System.Linq;
using DallaVo.Data;
using RalmeLia.Data;

namespace PowerScript.Bridge
{
    /// <inheritdoc />
    internal class DwInitialDataParser
    {
        public object?[] Parse(DwSyntaxTree tree)
        {
            var result = tree.Items.Select(x => x.Type == DwTokenType.NullLiteral
                    ? null
                    : x.Name?.TrimPbEscapeCharacter()
            )
            .ToArray();

            return result;
        }
    }
}
