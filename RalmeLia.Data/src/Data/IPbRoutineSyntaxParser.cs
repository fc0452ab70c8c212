/*
 * Declares paired synchronous and asynchronous operations that parse SQL text into a
 * ProcedureInfo, one pair for procedures and one for functions; the synchronous forms report
 * success with a bool and an out result.
 */
using System.Threading;
using System.Threading.Tasks;

namespace RalmeLia.Data
{
    internal interface IPbRoutineSyntaxParser
    {
        bool TryParseProcedure(string sqlText, bool isRpc, ISqlGenerationHelper helper, out ProcedureInfo procedureInfo);

        Task<ProcedureInfo> TryParseProcedureAsync(string sqlText, bool isRpc, ISqlGenerationHelper helper, CancellationToken cancellationToken);

        bool TryParseFunction(string sqlText, bool isRpc, ISqlGenerationHelper helper, out ProcedureInfo procedureInfo);

        Task<ProcedureInfo> TryParseFunctionAsync(string sqlText, bool isRpc, ISqlGenerationHelper helper, CancellationToken cancellationToken);
    }
}
