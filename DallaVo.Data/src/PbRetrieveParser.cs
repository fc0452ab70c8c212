using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using RalmeLia.Data;

namespace DallaVo.Data
{
    /// <summary>
    /// Turns the retrieve syntax of a DataWindow (PBSELECT, a procedure call or plain SQL) into a
    /// SQL builder, with the DataWindow's arguments as its parameters.
    /// </summary>
    internal class PbRetrieveParser
    {
        private const string PBSELECT = "PBSELECT";

        public ISqlBuilder Parse(IDwMeta dwMeta)
        {
            return Parse(dwMeta, null);
        }

        public ISqlBuilder Parse(IDwMeta dwMeta, DataContext context)
        {
            var table = dwMeta.DataWindow.Table;
            var syntax = string.IsNullOrWhiteSpace(table.SelectAttribute) ? table.Procedure : table.SelectAttribute;
            return ParserSqlSelect(dwMeta.DataWindow.Name, syntax, table.Arguments, context);
        }

        /// <summary>
        /// PBSELECT syntax is parsed clause by clause (ANSI joins when a context is known, else the
        /// older join form); a procedure is parsed for its arguments; anything else is raw SQL.
        /// </summary>
        public ISqlBuilder ParserSqlSelect(string name, string syntax, IReadOnlyDictionary<string, Type> arguments, DataContext context)
        {
            var args = ToArguments(arguments);
            var text = syntax.Trim();

            IPbSqlBuilderParser parser;
            if (text.StartsWith(PBSELECT, StringComparison.OrdinalIgnoreCase))
            {
                parser = context == null
                    ? new PbSelectBuilderParser(name, context)
                    : new AnsiPbSelectBuilderParser(name, context);
            }
            else if (text.StartsWith("EXECUTE ", StringComparison.OrdinalIgnoreCase)
                  || text.StartsWith("EXEC ", StringComparison.OrdinalIgnoreCase))
            {
                parser = new PbProcedureBuilderParser(name);
            }
            else
            {
                parser = new PbRawSelectBuilderParser(name, context);
            }

            return parser.Parse(text, args);
        }

        /// <summary>
        /// A procedure call (the DataWindow's procedure syntax), parsed for its arguments.
        /// </summary>
        public ISqlBuilder ParserProcedure(string name, string syntax, IReadOnlyDictionary<string, Type> arguments)
        {
            return new PbProcedureBuilderParser(name).Parse(syntax.Trim(), ToArguments(arguments));
        }

        private static PbSelectArgument[] ToArguments(IReadOnlyDictionary<string, Type> arguments)
        {
            return (arguments ?? new Dictionary<string, Type>())
                .Select(m => new PbSelectArgument(m.Key, string.Empty, m.Value, false, ParameterDirection.Input))
                .ToArray();
        }
    }
}
