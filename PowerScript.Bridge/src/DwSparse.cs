/*
 * Carries one expressionable string of sparse column names. It is written through Names and read
 * through an explicit member that returns the same object.
 */
using DallaVo.Data;
using System.Diagnostics;

namespace PowerScript.Bridge
{
    /// <summary>
    /// Represents the list of sparse-formatted column names. It affects generation of composite reports.
    /// </summary>
    [DebuggerDisplay("{GetDebugText()}")]
    internal class DwSparse : DwNode<IDwSparse>, IDwSparse
    {
        public DwSparse(string syntax) : base(syntax)
        { }
        internal DwSparse(IDwExpressionManager exprManager) : base(exprManager)
        { }
        
        public override DwNodeType Node => DwNodeType.Sparse;

        public IExpressionable<string> Names { get; set; }

        #region IDwReadOnlySparse Members

        IReadOnlyExpressionable<string> IDwReadOnlySparse.Names => Names;
        #endregion

        /// <summary>
        /// The copy's Names is the result of Names.Clone for the given manager.
        /// </summary>
        internal override IDwSparse Clone(IDwExpressionManager exprManager)
        {
            return new DwSparse(exprManager)
            {
                Names = Names.Clone(exprManager)
            };
        }
    }
}
