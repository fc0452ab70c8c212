/*
 * Dispatches function and procedure parsing to two schema parsers, which are created once per
 * instance through abstract factory methods. Subclasses choose the concrete parsers, and each
 * public method forwards its arguments unchanged to the matching parser. The sync methods report
 * success as a bool, and the async ones as a non-null ProcedureInfo.
 */
using System.Threading;
using System.Threading.Tasks;

namespace RalmeLia.Data
{
    internal abstract class PbRoutineSyntaxParser : IPbRoutineSyntaxParser
    {
        protected readonly DataContext _dataContext;
        protected readonly FunctionSchemaParser _functionSchemaParser;
        protected readonly ProcedureSchemaParser _procedureSchemaParser;

        public PbRoutineSyntaxParser(DataContext dataContext)
        {
            // The context is assigned before the factories run, so overrides may use _dataContext.
            // Because the factories are virtual calls made from a constructor, they run before the
            // derived constructor body. They must not depend on fields that body sets.
            _dataContext = dataContext;
            _functionSchemaParser = CreateFunctionSchemaParser();
            _procedureSchemaParser = CreateProceudreSchemaParser();
        }

        protected abstract FunctionSchemaParser CreateFunctionSchemaParser();

        protected abstract ProcedureSchemaParser CreateProceudreSchemaParser();

        public bool TryParseFunction(string sqlText, bool isRpc, ISqlGenerationHelper helper, out ProcedureInfo procedureInfo)
        {
            return _functionSchemaParser.TryParse(sqlText, isRpc, helper, out procedureInfo);
        }

        public Task<ProcedureInfo> TryParseFunctionAsync(string sqlText, bool isRpc, ISqlGenerationHelper helper, CancellationToken cancellationToken)
        {
            return _functionSchemaParser.TryParseAsync(sqlText, isRpc, helper, cancellationToken);
        }

        public bool TryParseProcedure(string sqlText, bool isRpc, ISqlGenerationHelper helper, out ProcedureInfo procedureInfo)
        {
            return _procedureSchemaParser.TryParse(sqlText, isRpc, helper, out procedureInfo);
        }

        public Task<ProcedureInfo> TryParseProcedureAsync(string sqlText, bool isRpc, ISqlGenerationHelper helper, CancellationToken cancellationToken)
        {
            return _procedureSchemaParser.TryParseAsync(sqlText, isRpc, helper, cancellationToken);
        }
    }
}
