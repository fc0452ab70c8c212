/*
 * DELETE statement builder that reuses the FROM, JOIN, WHERE, GROUP, HAVING and ORDER builder
 * contracts. Delete names the target table, optionally with a schema.
 */
using System.Diagnostics.CodeAnalysis;

namespace RalmeLia.Data
{
    public interface ISqlDeleteBuilder : ISqlFromBuilder, ISqlJoinBuilder, ISqlWhereBuilder, ISqlGroupBuilder, ISqlHavingBuilder, ISqlOrderBuilder, ISqlBuilder
    {
        ISqlDeleteBuilder Delete(string table);
        ISqlDeleteBuilder Delete(string table, string schema);
    }
}
