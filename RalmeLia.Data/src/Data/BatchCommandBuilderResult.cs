/*
 * Wraps one batch's CommandBuilderContext: BuiltSql, AdoDbParameters and ResultSetMappings are
 * read from it on each access, so they show everything written so far. It also keeps the batch's
 * updatables in the order added, which ConsumeResults walks in step with the result sets.
 */
using System.Collections.Generic;

namespace RalmeLia.Data
{
    internal class BatchCommandBuilderResult
    {
        private readonly CommandBuilderContext _builderContext;
        private readonly List<UpdatableInfo> _updatableInfos;

        public BatchCommandBuilderResult(CommandBuilderContext builderContext)
        {
            _builderContext = builderContext;
            _updatableInfos = new List<UpdatableInfo>();
        }

        public string BuiltSql => _builderContext.SqlBuilder.ToString();
        public IReadOnlyList<IAdoDbParameter> AdoDbParameters => _builderContext.AdoDbParameters;
        public IReadOnlyList<ResultSetMapping> ResultSetMappings => _builderContext.ResultSetMappings;
        public IReadOnlyList<UpdatableInfo> Updatables => _updatableInfos;

        public void AddUpdatable(IUpdatable updatable, ModelUpdateInfo modelUpdateInfo
            , ResultSetMapping resultSetMapping)
        {
            var updatableResult = new UpdatableInfo(updatable, resultSetMapping, modelUpdateInfo);
            _updatableInfos.Add(updatableResult);
        }
    }
}
