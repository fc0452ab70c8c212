/*
 * Holds the JavaScript generation settings, the publish path and the resource base, as two
 * expressionable strings. They are written through IDwJsGen and read through explicit members that
 * return the same objects.
 */
using DallaVo.Data;
using System.Diagnostics;

namespace PowerScript.Bridge
{
    /// <summary>
    /// Represents the parameters that affect the generation of JavaScript for DataWindow Web controls. 
    /// </summary>
    [DebuggerDisplay("{GetDebugText()}")]
    internal class DwJsGen : DwNode<IDwJsGen>, IDwJsGen
    {
        public DwJsGen(string syntax) : base(syntax)
        { }

        internal DwJsGen(IDwExpressionManager exprManager) : base(exprManager)
        { }

        public override DwNodeType Node => DwNodeType.JsGen; 

        public IExpressionable<string> PublishPath { get; set; }

        public IExpressionable<string> ResourceBase { get; set; }

        #region IDwReadOnlyJsGen Members

        IReadOnlyExpressionable<string> IDwReadOnlyJsGen.PublishPath => PublishPath;

        IReadOnlyExpressionable<string> IDwReadOnlyJsGen.ResourceBase => ResourceBase;
        #endregion

        /// <summary>
        /// Both expressionables are rebound to exprManager through their own Clone calls. Any
        /// property added later must be added here, or the copy leaves it unset.
        /// </summary>
        internal override IDwJsGen Clone(IDwExpressionManager exprManager)
        {
            return new DwJsGen(exprManager)
            {
                PublishPath = PublishPath.Clone(exprManager),
                ResourceBase = ResourceBase.Clone(exprManager)
            };
        }
    }
}
