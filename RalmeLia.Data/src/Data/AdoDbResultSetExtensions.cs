/*
 * Reads every remaining row of a result set asynchronously into a list, and disposes the result
 * set in a finally block even when reading throws.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace RalmeLia.Data;

internal static class AdoDbResultSetExtensions
{
    public static async Task<IList<TModel>> ToListAsync<TModel>(this IAdoDbResultSet<TModel> resultSet,
        CancellationToken cancellationToken)
    {
        var list = new List<TModel>();
        try
        {
            while (await resultSet.MoveNextAsync(cancellationToken))
            {
                // Current is read through the concrete AdoDbResultSet, so any other
                // IAdoDbResultSet implementation fails this cast.
                list.Add(((AdoDbResultSet<TModel>)resultSet).Current);
            }
        }
        finally
        {
            await resultSet.DisposeAsync();
        }

        return list;
    }
}
