/// <summary>
/// Holds a connection string; the parameterless constructor keeps the default flag set and the
/// string empty.
/// </summary>
internal sealed class ConnectionSettings2
{
  private readonly bool useDefault = true;
  private readonly string connectionString = string.Empty;

  public ConnectionSettings2()
  {
  }

  public ConnectionSettings2(string connectionString)
  {
    useDefault = false;
    this.connectionString = connectionString;
  }
}
