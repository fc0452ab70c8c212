/*
 * Renders a raw SQL statement token by token, replacing every parameter token with the name from
 * GenerateParameterName and copying all other text unchanged. The description records each
 * parameter once. The result gets false as its last argument, where the function and procedure
 * generators pass true.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace RalmeLia.Data
{
    internal abstract class SqlRawStatementGenerator : SqlStatementGenerator
    {
        public SqlRawStatementGenerator(ISqlStatementFactory factory, ISqlGenerationHelper helper, ITypeMapper typeMapper) : base(factory, helper, typeMapper) { }

        #region SqlStatementGenerator Overrides

        public override SqlSyntaxDescription Create(SqlStatement statement)
        {
            var rawStatement = ((SqlRawStatement)statement).SqlRaw;
            var inlineStrBuilder = new StringBuilder();
            // Case-insensitive keys make @Id and @ID one entry.
            var description = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

            for (var i = 0; i < rawStatement.Count; i++)
            {
                if (rawStatement[i].Type == SqlTokenType.Parameter)
                {
                    var name = GenerateParameterName(rawStatement[i].Text);
                    // A repeated parameter keeps the name from its first occurrence in the
                    // description, yet each occurrence still appends the name generated for it.
                    if (!description.ContainsKey(rawStatement[i].Text))
                    {
                        description.Add(rawStatement[i].Text, name);
                    }
                    inlineStrBuilder.Append(name);
                }
                else
                {
                    inlineStrBuilder.Append(rawStatement[i].Text);
                }
            }

            return new SqlSyntaxDescription(inlineStrBuilder.ToString(), description, false);
        }

        #endregion
    }
}
