
/*
 * Holds the AsNeeded flag of a table's Retrieve node; Clone copies the flag onto a new node bound
 * to the given expression manager.
 */
namespace DallaVo.Data
{
    internal class DwRetrieve : DwElement<IDwRetrieve>, IDwRetrieve, IDwReadOnlyRetrieve
    {
        public DwRetrieve(IDwExpressionManager exprManager) : base(exprManager) { }

        public bool AsNeeded { get; set; }

        bool IDwReadOnlyRetrieve.AsNeeded => AsNeeded;

        internal override IDwRetrieve Clone(IDwExpressionManager exprManager)
        {
            DwRetrieve dw = new (exprManager)
            {
                AsNeeded = AsNeeded
            };
            return dw;
        }
    }
}
