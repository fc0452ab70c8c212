/*
 * Holds one expression-valued Browser setting for a node whose kind is XhtmlGen, and Clone
 * rebuilds the node on a given expression manager with Browser passed through DwClone.
 */
using DallaVo.Data;


namespace PowerScript.Bridge
{
    internal class DwXhtmlGen : DwNode<IDwXhtmlGen>, IDwXhtmlGen
    {
        public DwXhtmlGen(string syntax) : base(syntax) { }
        
        internal DwXhtmlGen(IDwExpressionManager exprManager) : base(exprManager) { }

        public override DwNodeType Node { get => DwNodeType.XhtmlGen; }
        
        public IExpressionable<string>? Browser { get; set; }
        /// <summary>
        /// The read-only view returns the same object as Browser, so a value assigned through the
        /// settable property is what read-only callers see.
        /// </summary>
        IReadOnlyExpressionable<string>? IDwReadOnlyXhtmlGen.Browser { get => Browser; }
        
        internal override IDwXhtmlGen Clone(IDwExpressionManager exprManager)
        {
            return new DwXhtmlGen(exprManager)
            {
                Browser = DwClone.Clone(Browser, exprManager),
            };
        }
    }
}
