/*
 * Records one updatable in a batch with the result-set mapping its SQL produced; ModelUpdateInfo
 * is null for SQL updatables, which BuildSqlUpdatable adds with null.
 */
namespace RalmeLia.Data
{
    internal class UpdatableInfo
    {
        public UpdatableInfo(IUpdatable updatable, ResultSetMapping resultSetMapping, ModelUpdateInfo modelUpdateInfo)
        {
            Updatable = updatable;
            ResultSetMapping = resultSetMapping;
            ModelUpdateInfo = modelUpdateInfo;
        }

        public IUpdatable Updatable { get; }
        public ResultSetMapping ResultSetMapping { get; }
        public ModelUpdateInfo ModelUpdateInfo { get; }
    }
}
