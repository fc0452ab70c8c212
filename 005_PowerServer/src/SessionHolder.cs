/// <summary>
/// Holds a license notice and an enabled flag, which starts as true.
/// </summary>
internal class SessionHolder
{
    private LicenseNotice notice;
    private bool enabled = true;

    public SessionHolder()
    {
    }
}
