/*
 * Loads the managed Oracle data access assembly from a locally installed provider location when
 * the runtime asks to resolve it. The static constructor records that location once, before any
 * resolve request reaches this type. TryGetAssembly then loads from it only when the requested
 * name starts with the provider file name and its public key token matches the expected one.
 */
using PowerServer.Tools.Sdk;
using System;
using System.IO;
using System.Reflection;
using System.Text;

namespace PowerServer.DBConfiguration.Oracle
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public class OracleDbAssemblyResolver : AssemblyResolverAttribute
    {
        internal const string FOLDERNAME = "oracle";
        internal const string FILENAME = "Oracle.ManagedDataAccess";
        internal const string VERSION = "3.21.140";
        internal const string PLATFORM = "netstandard2.1";
        internal const string ASSEMBLYKEY = "Oracle.ManagedDataAccess, Version=3.1.21.1, Culture=neutral, PublicKeyToken=89b483f429c47342";
        internal const string DOWNLOADURL = "https://www.nuget.org/api/v2/package/Oracle.ManagedDataAccess.Core/3.21.140";
        private const string PUBLICKEY_TOKEN = "89b483f429c47342";
        /// <summary>
        /// Stays null when no location is found, and then TryGetAssembly declines every request.
        /// </summary>
        private static string _path;

        static OracleDbAssemblyResolver()
        {
            CheckInstalled();
        }

        /// <summary>
        /// A later call that fails returns false but keeps any path found earlier.
        /// </summary>
        internal static bool CheckInstalled()
        {
            DatabaseProviderInstall install = new DatabaseProviderInstall(FOLDERNAME, FILENAME, VERSION, PLATFORM);
            string folder = install.CheckProviderLoaction();
            if (!string.IsNullOrWhiteSpace(folder))
            {
                _path = folder;
                return true;
            }
            return false;
        }

        public override bool TryGetAssembly(AssemblyResolveEventArgs args, out Assembly assembly)
        {
            assembly = null;
            // The prefix test ignores case, so any name beginning with FILENAME passes this first
            // check.
            if (args.AssemblyName.Name.StartsWith(FILENAME, StringComparison.OrdinalIgnoreCase)
                && !string.IsNullOrWhiteSpace(_path)
                && File.Exists(_path)
                && IsTokenAssembly(args.AssemblyName, PUBLICKEY_TOKEN))
            {
                assembly = Assembly.LoadFrom(_path);
                return true;
            }
            return false;
        }

        private bool IsTokenAssembly(AssemblyName assemblyName, string token)
        {
            // A name that carries no token is rejected.
            byte[] bytes = assemblyName.GetPublicKeyToken();
            if (bytes == null || bytes.Length == 0)
            {
                return false;
            }
            var sb = new StringBuilder();
            foreach (byte b in bytes)
            {
                // Each byte becomes two lowercase hex digits, so 0x0A gives "0a".
                sb.Append($"{b:x2}");
            }
            return sb.ToString().Equals(token, StringComparison.OrdinalIgnoreCase);
        }
    }
}
