/*
 * Resolves requests for the IBM.Data.Db2 driver assembly by loading it from a locally installed
 * copy. The static constructor asks the installer once for the driver's location and keeps that
 * path. A failed lookup leaves the path empty, so CheckInstalled reports false and TryGetAssembly
 * declines every request.
 */
using PowerServer.Tools.Sdk;
using System;
using System.IO;
using System.Reflection;

namespace PowerServer.DBConfiguration.DB2;

public class DB2DbAssemblyResolver : AssemblyResolverAttribute
{
    internal const string VERSION = "9.0.0.200";
    internal const string FILENAME = "IBM.Data.Db2";
    internal const string FOLDERNAME = "db2";
    internal const string PLATFORM = "net8.0";
    internal const string PUBLICKEYTOKEN = "7c307b91aa13d208";
    internal const string ASSEMBLYKEY = "IBM.Data.Db2, Version=9.0.0.200, Culture=neutral, PublicKeyToken=7c307b91aa13d208";
    internal const string DOWNLOADURL = "https://www.nuget.org/api/v2/package/Net.IBM.Data.Db2-lnx/9.0.0.200";

    private static readonly string _path;

    static DB2DbAssemblyResolver()
    {
        _path = string.Empty;
        var installer = new DB2DatabaseProviderInstall(FOLDERNAME, FILENAME, VERSION, PLATFORM);
        try
        {
            _path = installer.CheckProviderLoaction();
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Provider是否已安装
    /// </summary>
    /// <returns></returns>
    internal static bool CheckInstalled() => !string.IsNullOrWhiteSpace(_path);

    public override bool TryGetAssembly(AssemblyResolveEventArgs args, out Assembly assembly)
    {
        if (File.Exists(_path))
        {
            var assemblyName = args.AssemblyName.Name;
            // Any requested name that begins with the driver name, in any case, is considered
            // here; all other names fall through to the false result.
            if (assemblyName != null && assemblyName.Length > 0 && assemblyName.StartsWith(FILENAME, StringComparison.OrdinalIgnoreCase))
            {
                byte[] publicKeyToken = args.AssemblyName.GetPublicKeyToken();
                // BitConverter writes the token as dash-separated uppercase hex pairs, so the
                // dashes are stripped and the comparison ignores case to match the constant.
                if (publicKeyToken != null
                                && publicKeyToken.Length > 0
                                && BitConverter.ToString(publicKeyToken).Replace("-", "").Equals(PUBLICKEYTOKEN, StringComparison.OrdinalIgnoreCase))
                {
                    assembly = Assembly.LoadFrom(_path);
                    return true;
                }
            }
        }

        assembly = null;
        return false;
    }
}
