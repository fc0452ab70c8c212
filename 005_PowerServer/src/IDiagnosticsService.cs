/// <summary>
/// Reports the health status; HealthStatusReporter implements it.
/// </summary>
internal interface IDiagnosticsService
{
}
