/*
 * Members shared by SQL builders: name, statement type and the parameters used. Rendering to SQL
 * text and validation both need a DataContext. Validation returns a bool, and throwError defaults
 * to true.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace RalmeLia.Data
{
    public interface ISqlBuilderBase
    {        
        string Name { get; }

        SqlStatementType SqlType { get; }

        IReadOnlyDictionary<string, ISqlParameter> UsedParameters { get; }

        string ToSqlString(DataContext context);

        bool Validate(DataContext context, bool throwError = true);

        Task<bool> ValidateAsync(DataContext context, bool throwError = true);

        /// <summary>
        /// throwError is required here, so every call without a token binds to the overload above.
        /// This one is reached only when a CancellationToken is passed.
        /// </summary>
        Task<bool> ValidateAsync(DataContext context, bool throwError, CancellationToken cancellationToken = default);
    }
}
