/*
 * Condition fragment that renders to SQL for a DataContext and reports the parameters it uses.
 */
using System.Collections.Generic;

namespace RalmeLia.Data
{
    public interface ISqlConditionBuilder
    {
        string ToSqlString(DataContext context);

        IReadOnlyDictionary<string, ISqlParameter> UsedParameters { get; }
    }
}
