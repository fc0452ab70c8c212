using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using RalmeLia.Data;

namespace DallaVo.Data
{
    /// <summary>
    /// Runs a PowerBuilder procedure call ("EXECUTE name;1 @p = :arg"): the analyzer finds the
    /// procedure and binds the used parameter values; output values come back with the result.
    /// </summary>
    internal class PbProcedureExecutor
    {
        /// <summary>
        /// Shared by every call; each call builds its own analyzer and executor from this context.
        /// </summary>
        private readonly DataContext _context;

        public PbProcedureExecutor(DataContext context)
        {
            _context = context;
        }

        /// <summary>
        /// Returns every result set the call produces, with the non-input parameters attached after
        /// the call has run.
        /// </summary>
        public ProcedureExecuteResult<IList<IList<TModel>>> SelectProcedure<TModel>(string syntax, bool isRpc, object[] parameters)
        {
            var info = new PbProcedureAnalyzer().Analyse(_context, syntax, parameters, isRpc);
            // Each ParamValue is passed on as an object rather than unwrapped to its value, in the
            // order the analyzer found them.
            var values = info.UsedParamValues.Cast<object>().ToArray();
            var executor = new MultResultSetExecutor(_context);
            // The analyzer decides whether the name is a function or a procedure; each kind goes
            // to its own executor call.
            var result = info.StatementType == SqlStatementType.Function
                ? executor.SelectFunction<TModel>(info.Name, values)
                : executor.SelectProcedure<TModel>(info.Name, values);
            // Outputs are gathered only after the call returns, from the same list of parameter
            // values that was passed in.
            return new ProcedureExecuteResult<IList<IList<TModel>>>(result, GetOutputs(info));
        }

        public Task<ProcedureExecuteResult<IList<IList<TModel>>>> SelectProcedureAsync<TModel>(string syntax, bool isRpc, object[] parameters, CancellationToken cancellationToken)
        {
            var info = new PbProcedureAnalyzer().Analyse(_context, syntax, parameters, isRpc);
            var values = info.UsedParamValues.Cast<object>().ToArray();
            var executor = new MultResultSetExecutor(_context);
            return info.StatementType == SqlStatementType.Function
                ? executor.SelectFunctionAsync<TModel>(info.Name, values, cancellationToken)
                : executor.SelectProcedureAsync<TModel>(info.Name, values, cancellationToken);
        }

        /// <summary>
        /// The int result is whatever count the SQL executor returns for the procedure.
        /// </summary>
        public ProcedureExecuteResult<int> ExecuteProcedure(string syntax, bool isRpc, object[] parameters)
        {
            var info = new PbProcedureAnalyzer().Analyse(_context, syntax, parameters, isRpc);
            var count = _context.SqlExecutor.ExecuteProcedure(info.Name, info.UsedParamValues.Cast<object>().ToArray());
            return new ProcedureExecuteResult<int>(count, GetOutputs(info));
        }

        public async Task<ProcedureExecuteResult<int>> ExecuteProcedureAsync(string syntax, bool isRpc, object[] parameters, CancellationToken cancellationToken)
        {
            var info = new PbProcedureAnalyzer().Analyse(_context, syntax, parameters, isRpc);
            var count = await _context.SqlExecutor.ExecuteProcedureAsync(info.Name, info.UsedParamValues.Cast<object>().ToArray(), cancellationToken);
            return new ProcedureExecuteResult<int>(count, GetOutputs(info));
        }

        /// <summary>
        /// Anything not Input is kept, so InputOutput and ReturnValue come back too; with only
        /// inputs the list is empty.
        /// </summary>
        private static IList<ParamValue> GetOutputs(ProcedureInfo info)
        {
            return info.UsedParamValues.Where(m => m.Direction != ParameterDirection.Input).ToList();
        }
    }
}
