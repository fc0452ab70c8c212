/*
 * Issues row ids 0, 1, 2 and so on; Reset restarts from 0.
 */
namespace DallaVo.Data
{
    internal class DwDataRowIdGenerator : IDwDataRowIdGenerator
    {
        private int _id;

        public int NewID() => _id++;

        public void Reset() => _id = 0;
    }
}
