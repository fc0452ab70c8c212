/*
 * Holds a procedure's return value together with its output parameters.
 */
using System.Collections.Generic;
using System.Linq;
using RalmeLia.Data;

namespace DallaVo.Data
{
    internal class ProcedureExecuteResult<T>
    {
        public ProcedureExecuteResult(T value, IList<ParamValue> outputParameters)
        {
            Value = value;

            // ToList copies the list, so later changes to the caller's list don't show here.
            OutputParameters = outputParameters.ToList();
        }

        public T Value { get; }

        public IReadOnlyList<ParamValue> OutputParameters { get; }
    }
}
