/*
 * Holds raw SQL text and its parameters as given, tagged with UpdateType.SqlUpdate for consumers
 * of IUpdatableSql.
 */
namespace RalmeLia.Data
{
  internal class UpdatableSql : IUpdatableSql
  {
    public UpdatableSql(string sqlText, object[] parameters)
    {
      SqlText = sqlText;
      Parameters = parameters;
    }

    public UpdateType UpdateType => UpdateType.SqlUpdate;

    public string SqlText { get; }

    public object[] Parameters { get; }
  }
}
