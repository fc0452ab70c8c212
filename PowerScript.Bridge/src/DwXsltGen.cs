/*
 * Keeps expression-valued publish path and resource base settings for a node whose kind is
 * XsltGen. Each has a settable property and a read-only interface view that returns the same
 * object.
 */
using DallaVo.Data;

namespace PowerScript.Bridge
{
    internal class DwXsltGen : DwNode<IDwXsltGen>, IDwXsltGen
    {
        public DwXsltGen(string syntax) : base(syntax) { }
        
        internal DwXsltGen(IDwExpressionManager exprManager) : base(exprManager) { }

        public override DwNodeType Node { get => DwNodeType.XsltGen; }
        
        public IExpressionable<string>? PublishPath { get; set; }
        IReadOnlyExpressionable<string>? IDwReadOnlyXsltGen.PublishPath { get => PublishPath; }
        
        public IExpressionable<string>? ResourceBase { get; set; }
        IReadOnlyExpressionable<string>? IDwReadOnlyXsltGen.ResourceBase { get => ResourceBase; }

        /// <summary>
        /// Both expressions go to DwClone with the same exprManager the new node is constructed
        /// with, while the string-only template classes copy their values directly.
        /// </summary>
        internal override IDwXsltGen Clone(IDwExpressionManager exprManager)
        {
            return new DwXsltGen(exprManager)
            {
                PublishPath = DwClone.Clone(PublishPath, exprManager),
                ResourceBase = DwClone.Clone(ResourceBase, exprManager)
            };
        }
    }
}
