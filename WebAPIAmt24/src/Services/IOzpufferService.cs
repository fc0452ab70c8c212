/*
 * Contract for reading and changing ozpuffer rows, which the controller depends on and Startup
 * binds to OzpufferService.
 */
using DallaVo.Data;
using WebAPIAmt24.Models;

namespace WebAPIAmt24.Services
{
    public interface IOzpufferService
    {
        IDataStore Retrieve();

        int Create(D_Ozpuffer ozpuffer);

        int Update(IDataStore ozpuffers);

        int Delete(IDataStore ozpuffer);
    }
}
