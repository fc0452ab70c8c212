/*
 * Renders the builder to SQL text once, at construction, so later changes to the builder never
 * reach SqlText; the result is tagged UpdateType.SqlBuilder.
 */
namespace RalmeLia.Data
{
  internal class UpdatableSqlBuilder : IUpdatableSql
  {
    public UpdatableSqlBuilder(DataContext context, ISqlBuilder sqlBuilder, object[] parameters)
    {
      SqlText = sqlBuilder.ToSqlString(context);
      Parameters = parameters;
    }

    public UpdateType UpdateType => UpdateType.SqlBuilder;

    public string SqlText { get; }

    public object[] Parameters { get; }
  }
}
