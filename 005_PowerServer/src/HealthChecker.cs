/// <summary>
/// Runs the host's health checks; HealthCheckRunner implements it.
/// </summary>
internal interface HealthChecker
{
}
