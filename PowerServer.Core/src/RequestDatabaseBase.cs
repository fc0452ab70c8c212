/*
 * Connection holder built from a DB parameter object, which the constructor hands to SetProperty.
 * Its numeric fields start at 0 and its string fields start empty.
 */
using PowerServer.Core;

internal sealed partial class DatabaseRequest : ConnectionHolder
{
    private bool disposed;
    private IDBParm parameter;

    int SetTimeout;
    int SetOptionCmd;
    int SetOptionCmdIntType;


    /// <summary>
    /// The string fields start empty rather than null.
    /// </summary>
    string SetOptionCmdStringType = string.Empty;
    string Host = string.Empty;
    string Path = string.Empty;
    string MalFrom = string.Empty;
    string MalTo = string.Empty;
    string MalCc = string.Empty;
    string MalBcc = string.Empty;
    string UserName = string.Empty;
    string Password = string.Empty;
    string Attach = string.Empty;
    string AttachName = string.Empty;

    public DatabaseRequest(IDBParm parm)
    {
        SetProperty(parm);
    }
}
