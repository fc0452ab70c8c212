/// <summary>
/// A periodic check that runs while the host lives.
/// </summary>
internal interface IHealthMonitor
{
    Task CheckAsync(CancellationToken cancellationToken);
}
