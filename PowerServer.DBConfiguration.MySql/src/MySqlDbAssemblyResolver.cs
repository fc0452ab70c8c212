/*
 * Resolves requests for the MySql.Data assembly by loading it from a provider file located once,
 * when the class is first used. The static constructor finds the path, CheckInstalled reports
 * whether one was found, and TryGetAssembly loads that file only if it exists, the requested name
 * starts with the file name and its public key token matches.
 */
using System.Reflection;
using PowerServer.Tools.Sdk;

namespace PowerServer.DBConfiguration.MySql;

public class MySqlDbAssemblyResolver : AssemblyResolverAttribute
{
    internal const string VERSION = "8.4.0";
    internal const string FILENAME = "MySql.Data";
    internal const string FOLDERNAME = "mysql";
    internal const string PLATFORM = "netstandard2.0";
    /// <summary>
    /// The appended ".0" turns the three-part version 8.4.0 into the four-part assembly version
    /// 8.4.0.0.
    /// </summary>
    internal const string ASSEMBLYKEY = $"{FILENAME}, Version={VERSION}.0, Culture=neutral, PublicKeyToken=c5687fc88969c44d";
    internal const string PUBLICKEYTOKEN = "c5687fc88969c44d";
    internal const string DOWNLOADURL = $"https://www.nuget.org/api/v2/package/{FILENAME}/{VERSION}";
    private static readonly string _path;
    static MySqlDbAssemblyResolver()
    {
        _path = string.Empty;
        // A blank path returned here makes CheckInstalled report false.
        _path = new DatabaseProviderInstall(FOLDERNAME, FILENAME, VERSION, PLATFORM).CheckProviderLoaction();
    }

    internal static bool CheckInstalled()
    {
        return !string.IsNullOrWhiteSpace(_path);
    }

    public override bool TryGetAssembly(AssemblyResolveEventArgs args, out Assembly assembly)
    {
        // check if exist provider
        if (File.Exists(_path))
        {
            // check if same as provider
            if (args.AssemblyName.Name is not null && args.AssemblyName.Name.Length > 0 && args.AssemblyName.Name.StartsWith(FILENAME, StringComparison.OrdinalIgnoreCase))
            {
                // check publicKeyToken
                var publicKeyToken = args.AssemblyName.GetPublicKeyToken();
                // BitConverter gives uppercase hex with dashes, so bytes 0xC5 0x68 become "C5-68",
                // then "C568" before the case-insensitive compare.
                if (publicKeyToken is not null && publicKeyToken.Length > 0 && BitConverter.ToString(publicKeyToken).Replace("-", "").Equals(PUBLICKEYTOKEN, StringComparison.OrdinalIgnoreCase))
                {
                    // Custom load provider
                    assembly = Assembly.LoadFrom(_path);
                    return true;
                }
            }
        }
        // Reached for a missing file, a different name, or an absent or mismatched token.
        assembly = null;
        return false;
    }
}
