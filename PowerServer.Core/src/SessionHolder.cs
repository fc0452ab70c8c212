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

    public bool Succeeded
    {
        get => enabled;
        set => enabled = value;
    }

    public bool IsSucceeded() => enabled;

    public bool IsSuccess() => enabled;

    public void SetSucceeded(bool succeeded) => enabled = succeeded;

    public void SetSuccess(bool succeeded) => enabled = succeeded;

    public void Set(bool succeeded) => enabled = succeeded;

    /// <summary>
    /// The notice telling why a step failed, or what the licence server sent along.
    /// </summary>
    public LicenseNotice Notice
    {
        get => notice;
        set => notice = value;
    }

    public LicenseNotice GetNotice() => notice;

    public void SetNotice(LicenseNotice value) => notice = value;

    public LicenseNotice GetObject() => notice;

    public LicenseNotice GetError() => notice;

    public void AddError(LicenseNotice error) => notice = error;

    /// <summary>
    /// The notice a failed step is reported with; a failure that came with none gets a general one.
    /// </summary>
    public LicenseNotice NotAuthenticatedHost() => notice ??= new LicenseNotice(RequestKind.General);

    public string Message => notice?.GetText() ?? string.Empty;

    public string ErrorMessage => Message;

    public string Error => Message;

    public void Set(LicenseNotice value) => notice = value;
}
