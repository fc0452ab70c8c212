/*
 * Fills a DwTable from a parsed DataWindow table syntax tree: columns, retrieval arguments, the
 * insert, delete and update methods, procedure, filter, sort and update settings. Parse creates
 * the table with one new expression manager, and every column, update method, argument and
 * expression built afterwards receives that same manager. Column nodes are found by their Column
 * keyword, while other settings are read through dotted child names such as "Retrieve.AsNeeded" or
 * "Update.Method.type". The update table name depends on the three update methods, so those are
 * parsed first.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using DallaVo.Data;
using PowerScript.Bridge;

namespace PowerScript.Bridge
{
    /// <summary>
    /// Implements the methods to convert a PowerBuilder DataWindow
    /// syntax into a <see cref="IDwTable" />.
    /// </summary>
    class DwTableParser : DwNodeParser<IDwTable>
    {
        /// <summary>
        /// Parses the specified data window syntax and returns a <see cref="IDwTable"/>
        /// that represents it.
        /// </summary>
        /// <param name="syntax">The data window syntax to be parsed.</param>
        /// <returns>
        /// An object that implemented the <see cref="IDwTable"/> interface
        /// according to the <paramref name="syntax" /> parameter.
        /// </returns>
        public override IDwTable Parse(string syntax)
        {
            // The expression manager created here is shared by everything built for this table,
            // and the table is returned as TryParse leaves it.
            DwTable result = new DwTable(new DwExpressionManager(null));
            TryParse(syntax, result);

            return result;
        }

        /// <summary>
        /// This method supports the internal infrastructure and is not intended to be called directly
        /// from your code.
        /// </summary>
        /// <param name="table">The syntax to be parsed.</param>
        /// <param name="node">The node to be assigned the parsed syntax.</param>
        /// <returns>True, if the table was succesfully parsed; otherwise, false.</returns>
        public override bool TryParse(DwSyntaxTree table, IDwTable node)
        {
            List<IDwColumn> columns = new List<IDwColumn>();
            // The cast requires node to be a DwTable; another IDwTable implementation throws
            // InvalidCastException.
            DwTable dwTable = (DwTable)node;

            // Parse columns
            short index = 0;
            // Column ids come from index: only keyword children marked Column are counted, so the
            // first such node gets 0, the next 1, and so on in syntax order.
            var columnSyntaxes = table.Items.Where(m => m.Type == DwTokenType.Keyword && m.Node == DwNodeType.Column);
            foreach (DwSyntaxTree tree in columnSyntaxes)
            {
                DwColumn column = ParseDwColumn(index, tree, dwTable.ExprManager);
                columns.Add(column);

                index++;
            }

            dwTable.Columns = columns;

            // The argument list is matched by name ignoring case; when it is absent, PbArguments
            // is left as the table had it.
            var argumentsSyntax = table.Items.FirstOrDefault(m => m.Name.Equals("Arguments", StringComparison.OrdinalIgnoreCase));
            if (argumentsSyntax != null)
            {
                dwTable.PbArguments = ParseArguments(argumentsSyntax);
            }

            // Each call throws ArgumentException only for an action name other than insert, delete
            // or update, so these fixed names pass.
            dwTable.Delete = ParseUpdateMethod("Delete", table, dwTable.ExprManager);
            dwTable.Insert = ParseUpdateMethod("Insert", table, dwTable.ExprManager);
            dwTable.Procedure = table.GetValue("Procedure");
            // OriginalProcedure keeps a copy of the text as read; a missing Procedure gives an
            // empty string in both.
            dwTable.OriginalProcedure = dwTable.Procedure;
            dwTable.SelectAttribute = table.GetValue("Retrieve");
            // Only non-blank text is trimmed; a missing or whitespace-only Retrieve value stays as
            // GetValue returned it.
            if (!string.IsNullOrWhiteSpace(dwTable.SelectAttribute))
            {
                dwTable.SelectAttribute = dwTable.SelectAttribute.Trim();
            }

            dwTable.Filter = ParseExprNode<string>(table.GetValue("Filter"), dwTable.ExprManager, true);
            // Looks up the child named "Retrieve.AsNeeded"; when it is absent, the result is
            // false.
            dwTable.Retrieve.AsNeeded = table.GetValue<bool>("Retrieve", "AsNeeded");

            // Sort Expression
            dwTable.Sort = new DwSortExpression(table.GetValue("Sort"), dwTable.ExprManager);

            dwTable.Update = ParseUpdateMethod("Update", table, dwTable.ExprManager);
            dwTable.UpdateKeyInPlace = table.GetValue<bool>("UpdateKeyInPlace");
            // Depends on the IsProcedure flags of the three DwUpdate objects set above, so it must
            // stay after the Insert, Delete and Update assignments.
            dwTable.UpdateTable = ParseUpdateTable(table, dwTable.Insert, dwTable.Delete, dwTable.Update);
            dwTable.UpdateWhere = table.GetValue<DwUpdateWhere>("UpdateWhere");

            return true;
        }

        private DwUpdate ParseUpdateMethod(string sqlActionName, DwSyntaxTree tree, IDwExpressionManager exprManager)
        {
            // sqlAction = Insert, Delete or Update
            DwUpdate result;
            // Action names compare ignoring case, so "Update" and "UPDATE" both pass; anything
            // else throws before any syntax is read.
            if ("insert".Equals(sqlActionName, StringComparison.OrdinalIgnoreCase) ||
                "delete".Equals(sqlActionName, StringComparison.OrdinalIgnoreCase) ||
                "update".Equals(sqlActionName, StringComparison.OrdinalIgnoreCase))
            {
                result = new DwUpdate(exprManager);
            }
            else
            {
                throw new ArgumentException();
            }

            // Reads a child named, for example, "Delete.Method.type". IsProcedure is assigned only
            // when that value is non-blank, and then only "SP" in any case makes it true.
            string method_type = tree.GetValue<string>(sqlActionName, "Method", "type");
            if (!string.IsNullOrWhiteSpace(method_type))
            {
                result.IsProcedure = method_type.Equals("SP", StringComparison.OrdinalIgnoreCase);
            }

            string method = tree.GetValue(sqlActionName, "Method");
            List<IDwArgument> arguments = new List<IDwArgument>();
            // Arguments are collected only when a method name is present, from the children of
            // "Delete.Method.Arguments" in order. Otherwise the list stays empty, so Arguments is
            // never null.
            if (!string.IsNullOrWhiteSpace(method))
            {
                var argumentsSyntax = tree.GetItems(sqlActionName, "Method", "Arguments");
                if (argumentsSyntax != null)
                {
                    foreach (DwSyntaxTree syntax in argumentsSyntax)
                    {
                        IDwArgument argument = ParseProcedureArguments(syntax, exprManager);
                        arguments.Add(argument);
                    }
                }
            }

            result.Method = method;
            result.Arguments = arguments;

            return result;
        }

        private IDwArgument ParseProcedureArguments(DwSyntaxTree tree, IDwExpressionManager exprManager)
        {
            DwArgument result = new DwArgument(exprManager);

            result.Name = tree.Name;
            // The node's value selects the source kind, and the child items then hold the column,
            // compute or expression text that kind needs.
            result.Source = tree.Value.Parse<DwArgumentSource>();

            switch (result.Source)
            {
                case DwArgumentSource.Column:
                    // A Column argument needs at least three items: column name, "orig" or
                    // another marker, and direction. Fewer items throw an index error.
                    result.ColumnName = tree.Items[0].Name;
                    result.UseOriginal = tree.Items[1].Name.Equals("orig", StringComparison.OrdinalIgnoreCase);

                    // Direction text is upper-cased before matching, so "in", "out" and "inout"
                    // are accepted; any other text throws InvalidCastException.
                    switch (tree.Items[2].Name.ToUpper())
                    {
                        case "IN":
                            result.Direction = ParameterDirection.Input;
                            break;
                        case "OUT":
                            result.Direction = ParameterDirection.Output;
                            break;
                        case "INOUT":
                            result.Direction = ParameterDirection.InputOutput;
                            break;
                        default:
                            throw new System.InvalidCastException();
                    }

                    break;
                case DwArgumentSource.Compute:
                    // Compute and Expression arguments use only the first child item and throw if
                    // there is none.
                    result.ComputeName = tree.Items[0].Name;
                    break;
                case DwArgumentSource.Expression:
                    result.Expression = new Expressionable<object>(tree.Items[0].Name, exprManager);
                    break;
                case DwArgumentSource.UnUsed:
                default:
                    break;
            }

            return result;
        }

        private string ParseUpdateTable(DwSyntaxTree tree, IDwUpdate insert, IDwUpdate delete, IDwUpdate update)
        {
            string result = tree.GetValue("Update");
            // GetValue returns string.Empty both when "Update" is missing and when its value is
            // null, so both cases fall through to the stored procedure check. For example, no
            // Update entry plus an Insert method of type SP gives "Stored Procedure".
            if (result == string.Empty)
            {
                if (insert.IsProcedure || delete.IsProcedure || update.IsProcedure)
                {
                    result = "Stored Procedure";
                }
            }

            return result;
        }

        /// <summary>
        /// Parses the <see cref="DwSyntaxTree"/>.
        /// </summary>
        /// <param name="id">The ID of the <see cref="DwColumn"/>.</param>
        /// <param name="tree">The <see cref="DwSyntaxTree"/> that defines the <see cref="DwColumn"/>.</param>
        /// <param name="exprManager">The expression manager.</param>
        /// <returns>The <see cref="DwColumn"/> defined by the <see cref="DwSyntaxTree"/>.</returns>
        private DwColumn ParseDwColumn(short id, DwSyntaxTree tree, IDwExpressionManager exprManager)
        {
            DwColumn column = new DwColumn(exprManager, id);
            column.Name = tree.GetValue("Name");
            column.Update = tree.GetValue<bool>("Update");
            // Unlike the other flags, UpdateWhereClause is true when absent; Update, Key and
            // Identity are false when absent.
            column.UpdateWhereClause = tree.GetValueOrDefault<bool>(true, "UpdateWhereClause");
            column.Key = tree.GetValue<bool>("Key");
            column.Identity = tree.GetValue<bool>("Identity");
            column.DbName = tree.GetValue("DbName");

            if (!string.IsNullOrWhiteSpace(column.DbName))
            {
                // For example, "employee.emp_id" gives TableName "employee" and ColumnName
                // "emp_id". With more than one dot, only the first two parts are kept, and a name
                // without a dot sets only ColumnName.
                var names = column.DbName.Split('.');
                if (names.Length > 1)
                {
                    column.TableName = names[0];
                    column.ColumnName = names[1];
                }
                else
                {
                    column.ColumnName = column.DbName;
                }
            }

            column.Type = tree.GetValue("Type");

            int columnSize;
            // ParseType returns the type name and outputs the size. Length must be set here before
            // ParseInitial, whose SPACES case pads to it.
            string typeName = DallaVo.Data.DwExtensions.ParseType(column.Type, out columnSize);
            column.Length = columnSize;
            column.ClrType = DallaVo.Data.DwExtensions.GetClrType(typeName, true);

            // Parse Initial
            ParseInitial(tree, column);

            // Validation
            column.Validation = ParseExprNode<string>(tree.GetValue("Validation"), exprManager, true);
            column.ValidationMsg = ParseExprNode<string>(tree.GetValue("ValidationMsg"), exprManager, true);

            // Parse LookUp
            var values = tree.GetValue("Values");
            // Lookup entries are separated by '/', and each is display text, a tab, then the
            // stored value, which becomes the key. For "Yes\tY/No\tN/", the trailing empty segment
            // is skipped, and Values gets Y mapped to Yes and N mapped to No. Text with no '/'
            // adds nothing, entries without a tab are skipped, and a repeated value keeps its
            // first display text.
            if (!string.IsNullOrWhiteSpace(values))
            {
                var lookups = values.Split('/');
                if (lookups.Length > 1)
                {
                    foreach (var lookup in lookups)
                    {
                        var kvp = lookup.Split('\t');
                        if (kvp.Length > 1)
                        {
                            if (!column.Values.ContainsKey(kvp[1]))
                            {
                                column.Values.Add(kvp[1], kvp[0]);
                            }
                        }
                    }
                }
            }

            return column;
        }

        private Dictionary<string, KeyValuePair<Type, string>> ParseArguments(DwSyntaxTree tree)
        {
            Dictionary<string, KeyValuePair<Type, string>> arguments = new Dictionary<string, KeyValuePair<Type, string>>();
            // Each child is one retrieval argument: its name is the key, and its trimmed value
            // text is kept alongside the CLR type that GetClrType returns for it. Dictionary.Add
            // throws ArgumentException on a repeated argument name, and names compare
            // case-sensitively here.
            for (short i = 0; i < tree.Items.Count; ++i)
            {
                DwSyntaxTree argSyntax = tree.Items[i];
                Type type = DallaVo.Data.DwExtensions.GetClrType(argSyntax.Value.Trim(), true);

                var kv = new KeyValuePair<Type, string>(type, argSyntax.Value.Trim());
                arguments.Add(argSyntax.Name, kv);
            }

            return arguments;
        }

        private void ParseInitial(DwSyntaxTree tree, DwColumn column)
        {
            string initial = tree.GetValue("Initial");
            // A blank or missing Initial leaves column.Initial untouched.
            if (!string.IsNullOrWhiteSpace(initial))
            {
                // Keywords match after upper-casing: EMPTY becomes an empty string, NULL or SET TO
                // NULL become null, and SPACES becomes column.Length spaces, so Length 5 gives
                // five spaces. Any other text is stored as written.
                switch (initial.ToUpper())
                {
                    case "EMPTY":
                        initial = string.Empty;
                        break;
                    case "NULL":
                    case "SET TO NULL":
                        initial = null;
                        break;
                    case "SPACES":
                        initial = new string(' ', column.Length);
                        break;
                }

                column.Initial = initial;
            }
        }
    }
}
