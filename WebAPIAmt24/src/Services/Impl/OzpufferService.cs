/*
 * Implements the service by building a new d_ozpuffer DataStore on the injected FISCHEDataContext
 * for each call, so no row state carries over from one call to the next.
 */
using System;
using DallaVo.Data;
using WebAPIAmt24.Models;

namespace WebAPIAmt24.Services.Impl
{
    public class OzpufferService : IOzpufferService
    {
        private readonly FISCHEDataContext _context;

        public OzpufferService(FISCHEDataContext Context)
        {
            _context = Context;
        }

        public int Create(D_Ozpuffer ozpuffer)
        {
            IDataStore ozpuffers = new DataStore("d_ozpuffer", _context);

            // The row is only added in memory here, and Update then writes the pending change and
            // returns the count that the controller checks.
            ozpuffers.AddRow(ozpuffer);

            return ozpuffers.Update();
        }

        public int Delete(IDataStore ozpuffer)
        {
            throw new NotSupportedException();
        }

        public IDataStore Retrieve()
        {
            IDataStore ozpuffers = new DataStore("d_ozpuffer", _context);

            ozpuffers.Retrieve();

            return ozpuffers;
        }

        public int Update(IDataStore ozpuffers)
        {
            throw new NotSupportedException();
        }
    }
}
