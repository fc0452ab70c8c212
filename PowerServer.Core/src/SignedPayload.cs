/// <summary>
/// Carries a payload string with a timestamp and signature; it only stores the three values and
/// checks nothing.
/// </summary>
internal sealed class SignedPayload
{
    private string _payload;
    private long _timestamp;
    private string _signature;

    public string Payload { get => _payload; set => _payload = value; }

    public long Timestamp { get => _timestamp; set => _timestamp = value; }

    public string Signature { get => _signature; set => _signature = value; }
}
