using DallaVo.Data;
using System.Diagnostics;

namespace PowerScript.Bridge
{
    /// <summary>
    /// Represents the release element of the results, the minimum required version of the syntax.
    /// </summary>
    [DebuggerDisplay("{GetDebugText()}")]
    internal class DwRelease : DwNode<IDwRelease>, IDwRelease
    {
        public DwRelease(string syntax) : base(syntax)
        { }

        internal DwRelease(IDwExpressionManager exprManager) : base(exprManager)
        { }

        /// <summary>
        /// Held as plain text and copied directly; no format is checked here.
        /// </summary>
        public string Version { get; set; }

        public override DwNodeType Node => DwNodeType.Release; 

        /// <summary>
        /// Only the version text is carried over; nothing here depends on the expression manager
        /// beyond construction.
        /// </summary>
        internal override IDwRelease Clone(IDwExpressionManager exprManager)
        {

            return new DwRelease(exprManager)
            {
                Version = Version
            };
        }
    }
}
