/*
 * An object that writes its own pending changes through a DataContext and returns the IDbResult.
 * It also receives extra save parameters. The two async forms differ only in taking the parameters
 * as params or as an explicit array followed by a CancellationToken. The explicit array is needed
 * because a params array must be the last parameter.
 */
using System.Threading;
using System.Threading.Tasks;

namespace RalmeLia.Data
{
    public interface IMapperTrackable
    {
        IDbResult SaveChanges(DataContext dataContext, params object[] saveParms);
        
        Task<IDbResult> SaveChangesAsync(DataContext dataContext, params object[] saveParms);

        Task<IDbResult> SaveChangesAsync(DataContext dataContext, object[] saveParms, CancellationToken cancellationToken);
    }
}
