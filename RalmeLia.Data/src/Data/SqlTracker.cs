/*
 * Queues one SQL operation, either raw text with parameters or a builder with its context. It
 * exposes the operation as an updatable that GetUpdatables adds unchanged.
 */
namespace RalmeLia.Data
{
    internal class SqlTracker : ISqlTracker, IMapperTracker
    {
        public SqlTracker(string sqlText, object[] parameters)
        {
            UpdatableSql = new UpdatableSql(sqlText, parameters);
        }

        public SqlTracker(DataContext context, ISqlBuilder sqlBuilder, object[] parameters)
        {
            UpdatableSql = new UpdatableSqlBuilder(context, sqlBuilder, parameters);
        }
        public TrackerType TrackerType
        {
            get
            {
                return TrackerType.RawSql;
            }
        }

        public IUpdatableSql UpdatableSql { get;  }
    }
}
