/// <summary>
/// A mutable holder for details that describe a running server instance: its licensing and identity
/// values, its listening ports and environment, and its build and version numbers. Every value
/// starts as an empty string rather than null. Every property has a plain getter and setter with no
/// validation, so any caller can overwrite any value, null included. The listening ports are kept
/// as one unparsed string.
/// </summary>
internal sealed class ServerInstanceInfo
{
    private string _licenseKey = string.Empty;

    private string _sdkVersion = string.Empty;

    private string _instanceKey = string.Empty;

    private string _instanceName = string.Empty;

    private string _instanceListenPorts = string.Empty;

    private string _instanceEnvironment = string.Empty;

    private string _build = string.Empty;

    private string _version = string.Empty;

    private string _revision = string.Empty;

    public string LicenseKey
    {
        get { return _licenseKey; }
        set { _licenseKey = value; }
    }

    public string SdkVersion
    {
        get { return _sdkVersion; }
        set { _sdkVersion = value; }
    }

    public string InstanceKey
    {
        get { return _instanceKey; }
        set { _instanceKey = value; }
    }

    public string InstanceName
    {
        get { return _instanceName; }
        set { _instanceName = value; }
    }

    public string InstanceListenPorts
    {
        get { return _instanceListenPorts; }
        set { _instanceListenPorts = value; }
    }

    public string InstanceEnvironment
    {
        get { return _instanceEnvironment; }
        set { _instanceEnvironment = value; }
    }

    public string Build
    {
        get { return _build; }
        set { _build = value; }
    }

    public string Version
    {
        get { return _version; }
        set { _version = value; }
    }

    public string Revision
    {
        get { return _revision; }
        set { _revision = value; }
    }
}
