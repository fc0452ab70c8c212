/*
 * Keeps three expression-valued settings for a node whose kind is XmlGen: a boolean Inline flag, a
 * publish path and a resource base. Each setting has a settable property and a read-only interface
 * view that returns the same object.
 */
using DallaVo.Data;

namespace PowerScript.Bridge
{
    internal class DwXmlGen : DwNode<IDwXmlGen>, IDwXmlGen
    {
        public DwXmlGen(string syntax) : base(syntax) { }
        
        internal DwXmlGen(IDwExpressionManager exprManager) : base(exprManager) { }

        public override DwNodeType Node { get => DwNodeType.XmlGen; }

        public IExpressionable<bool>? Inline { get; set; }
        IReadOnlyExpressionable<bool>? IDwReadOnlyXmlGen.Inline { get => Inline; }
        
        public IExpressionable<string>? PublishPath { get; set; }
        IReadOnlyExpressionable<string>? IDwReadOnlyXmlGen.PublishPath { get => PublishPath; }
        
        public IExpressionable<string>? ResourceBase { get; set; }
        IReadOnlyExpressionable<string>? IDwReadOnlyXmlGen.ResourceBase { get => ResourceBase; }

        /// <summary>
        /// Each expression is handed to DwClone with the same exprManager that the new node is
        /// constructed with.
        /// </summary>
        internal override IDwXmlGen Clone(IDwExpressionManager exprManager)
        {
            return new DwXmlGen(exprManager)
            {
                Inline = DwClone.Clone(Inline, exprManager),
                PublishPath = DwClone.Clone(PublishPath, exprManager),
                ResourceBase = DwClone.Clone(ResourceBase, exprManager),
            };
        }
    }
}
