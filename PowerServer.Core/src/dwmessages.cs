/*
 * Holds the message objects for licensing and data-window updates. LicenseStatus2 bundles an error
 * code with license and runtime-setting objects, and ActivationSettings carries two keys and a
 * heartbeat interval. WindowUpdateRequest takes its update parts through setter calls after
 * construction. Its read-only properties then expose them, and most of those forward to its base
 * class.
 */
using System;
using System.Security;
using PowerServer.Core;
using RalmeLia.Data;

internal sealed class LicenseStatus2 : OperationResult
{
    private int _errorCode;
    private LicenseInfo2 _license;
    private RuntimeSettings _licenseConfiguration;

    /// <summary>
    /// Both nested objects are created up front, so License and LicenseConfiguration are non-null
    /// until a caller assigns null through the setters.
    /// </summary>
    public LicenseStatus2()
    {
        this._license = new LicenseInfo2();
        this._licenseConfiguration = new RuntimeSettings();
    }

    public int ErrorCode
    {
        get { return this._errorCode; }
        set { this._errorCode = value; }
    }
    public LicenseInfo2 License
    {
        get { return this._license; }
        set { this._license = value; }
    }
    public RuntimeSettings LicenseConfiguration
    {
        get { return this._licenseConfiguration; }
        set { this._licenseConfiguration = value; }
    }
}
internal sealed class ActivationSettings
{
    private int _heartBeatIntervalSecond;
    /// <summary>
    /// Starting the keys as empty strings means a default-built instance returns empty text rather
    /// than null until the keys are set.
    /// </summary>
    private string _licenseKey = String.Empty;
    private string _instanceKey = String.Empty;

    public ActivationSettings()
    { }

    public string LicenseKey { get { return this._licenseKey; } set { this._licenseKey = value; } }
    public string InstanceKey { get { return this._instanceKey; } set { this._instanceKey = value; } }
    public int HeartbeatIntervalSecond { get { return this._heartBeatIntervalSecond; } set { this._heartBeatIntervalSecond = value; } }
}
internal sealed class LicenseRequest : HandlerBase
{
    public LicenseRequest() : base() { }
}
internal sealed class WindowUpdateRequest : SqlCommandBase
{
    /// <summary>
    /// Every instance reports the DataStore_Update kind, whatever data or properties are set
    /// afterwards.
    /// </summary>
    public override PowerServer.Core.DbRequestKind GetRequestKind() => PowerServer.Core.DbRequestKind.DataStore_Update;

    private string _clientKey;
    private DataFormat _format;
    private bool _refreshFirstRow;
    private RequestDataWindowUpdateData _updateData;
    private RequestDataWindowUpdateProperties _updateProperties;
    /// <summary>
    /// The three strings go straight to the base constructor, and the update parts are attached
    /// later through the setters below.
    /// </summary>
    public WindowUpdateRequest(string r, string m, string u) : base(r, m, u) { }

    public void SetData(RequestDataWindowUpdateData data) => _updateData = data;

    public void SetUpdateProperties(RequestDataWindowUpdateProperties properties) => _updateProperties = properties;

    public void SetReturnData(bool returnData) => _refreshFirstRow = returnData;

    /// <summary>
    /// When SetData was never called, this falls back to a fresh empty object, so DataWindowState
    /// never receives null. Each such read builds a new instance, so edits made to it are not kept.
    /// </summary>
    public RequestDataWindowUpdateData UpdateData => _updateData ?? new RequestDataWindowUpdateData();

    /// <summary>
    /// The update path loads the rows the client sent; a script or an import is run only when the
    /// request names one, which the server API's update never does.
    /// </summary>
    public DataWindowState DataWindowState => new DataWindowState(UpdateData);

    public bool IsScriptExecution => false;

    public bool UsingSqlInString => false;

    /// <summary>
    /// These properties call the base-class methods on every read rather than caching the results.
    /// </summary>
    public string SyntaxOrTable => GetDataObject();

    public string ParameterText => GetSql();

    public object[] DbParameters => GetParameters();

    public string Syntax => GetDwSyntax();

    public string Options => _clientKey;

    public DataFormat TableOrientation => _format;
}
