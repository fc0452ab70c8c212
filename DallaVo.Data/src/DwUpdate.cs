/*
 * Describes a table's Delete, Insert or Update node: method text, procedure flag and arguments,
 * exposed read-only through IDwReadOnlyUpdate.
 */
using System.Collections.Generic;
using System.Linq;

namespace DallaVo.Data
{
    internal class DwUpdate : DwElement<IDwUpdate>, IDwUpdate, IDwReadOnlyUpdate
    {
        public DwUpdate(IDwExpressionManager exprManager) : base(exprManager) { }

        public string Method { get; set; }

        public bool IsProcedure { get; set; }

        public List<IDwArgument> Arguments { get; set; }

        string IDwReadOnlyUpdate.Method => Method;

        bool IDwReadOnlyUpdate.IsProcedure => IsProcedure;

        IReadOnlyList<IDwReadOnlyArgument> IDwReadOnlyUpdate.Arguments => Arguments;        

        internal override IDwUpdate Clone(IDwExpressionManager exprManager)
        {
            // Each argument is cloned onto exprManager into a new list, so editing the copy's list
            // leaves the source intact; a null list stays null.
            DwUpdate dw = new (exprManager)
            {
                Method = Method,
                IsProcedure = IsProcedure,
                Arguments = Arguments?.Select(m=>m.Clone(exprManager)).ToList()
            };
            return dw;
        }
    }
}
