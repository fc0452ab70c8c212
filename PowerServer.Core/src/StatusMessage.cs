/// <summary>
/// Pairs a health flag with a description, both set once by the constructor.
/// </summary>
internal sealed class StatusMessage
{
    private readonly bool isHealthy;
    private readonly string description;
    public StatusMessage(bool isHealthy, string description)
    {
        this.isHealthy = isHealthy;
        this.description = description;
    }
}
