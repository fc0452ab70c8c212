using System;
using System.Globalization;
using System.IO;

using static System.IO.Path;

namespace PowerServer.Core
{
    public class AddressParser
    {
        private readonly string _host;
        private readonly string _pathBase;
        private readonly int _port;
        private readonly string _scheme;

        private AddressParser(string host, string pathBase, int port, string scheme)
        {
            _host = host;

            _pathBase = pathBase;
            _port = port;

            _scheme = scheme;
        }

        [Obsolete(
            "This constructor is obsolete and will be removed in a future version. " +
            "Use BindingAddress.Parse(address) to create a BindingAddress instance.")]
        public AddressParser()
        {
            throw new InvalidOperationException("This constructor is obsolete and will be removed in a future version.");
        }

        public string Host
        {
            get
            {
                return _host;
            }
        }

        public string PathBase
        {
            get
            {
                return _pathBase;
            }
        }

        public int Port
        {
            get
            {
                return _port;
            }
        }

        public string Scheme
        {
            get
            {
                return _scheme;
            }
        }

        public bool IsUnixPipe
        {
            get
            {
                // The host of a pipe address keeps its "unix:/" prefix; UnixPipePath strips it
                // off.
                return _host.StartsWith("unix:/", StringComparison.Ordinal);
            }
        }

        public string UnixPipePath
        {
            get
            {
                if (!IsUnixPipe)
                {
                    throw new InvalidOperationException("Not a unix path");
                }

                return GetUnixPipes(_host);
            }
        }

        private static string GetUnixPipes(string host)
        {
            // On Windows the leading '/' is removed, so a drive path such as "C:/x.sock" is left.
            // On other platforms one character fewer is removed, so the path keeps its leading '/'.
            int prefix = 6;
            // Platform values above WinCE include Unix and MacOSX, while Win32NT and the older
            // Windows values are at or below it.
            if (Environment.OSVersion.Platform > PlatformID.WinCE)
            {
                prefix--;
            }

            // Example on Unix: host "unix:/tmp/a.sock" with a prefix of 5 gives "/tmp/a.sock".
            return host.Substring(prefix, host.Length - (prefix));
        }

        public override string ToString()
        {
            if (IsUnixPipe)
            {
                // For pipe addresses the port and the path base are left out of the text.
                return Scheme.ToLowerInvariant() + Uri.SchemeDelimiter + Host.ToLowerInvariant();
            }

            return Scheme.ToLowerInvariant() + Uri.SchemeDelimiter + Host.ToLowerInvariant() + ":" + Port.ToString(CultureInfo.InvariantCulture) + PathBase;
        }

        public override int GetHashCode()
        {
            // ToString lowercases scheme and host, so two addresses that Equals treats as equal
            // also produce the same hash.
            return ToString().GetHashCode();
        }

        public override bool Equals(object obj)
        {
            var add = obj as AddressParser;

            if (add == null)
            {
                return false;
            }

            // The path base is compared with ==, so unlike scheme and host it is case-sensitive.
            return string.Equals(Scheme, add.Scheme, StringComparison.OrdinalIgnoreCase)
                && string.Equals(Host, add.Host, StringComparison.OrdinalIgnoreCase)
                && Port == add.Port
                && PathBase == add.PathBase;
        }

        public static AddressParser Parse(string address)
        {
            // A null address is treated as empty, which then fails the "://" check below with a
            // FormatException.
            if (address == null)
            {
                address = string.Empty;
            }

            string scheme, portString, host = null;
            int port, portSeparatorIndex;

            int schemeDelimiterStart = address.IndexOf(Uri.SchemeDelimiter, StringComparison.Ordinal);
            if (schemeDelimiterStart < 0)
            {
                throw new FormatException("The address " + address + StringResolver.Get(-1034292699));
            }

            int schemeDelimiterEnd = schemeDelimiterStart + Uri.SchemeDelimiter.Length;
            // An address counts as a pipe only when "unix:/" comes directly after "://".
            bool isUnixPipe = address.IndexOf("unix:/", schemeDelimiterEnd, StringComparison.Ordinal) == schemeDelimiterEnd;

            int pathDelimiterStart, pathDelimiterEnd;
            if (!isUnixPipe)
            {
                // For a normal address the path base starts at the first "/" after the scheme and
                // keeps that "/".
                pathDelimiterStart = pathDelimiterEnd = address.IndexOf("/", schemeDelimiterEnd, StringComparison.Ordinal);
            }
            else
            {
                // Assume the whole rest of the address is a Unix pipe path
                // unix://{/path/to/pipe}

                int unixPathBase = 6;

                // Mac/Unix: unix:////path.sock
                // Windows: unix:/C:/path.sock
                if (Environment.OSVersion.Platform <= PlatformID.WinCE)
                {
                    // On Windows two more characters are skipped, so the drive colon in "unix:/C:"
                    // is not taken as the path delimiter.
                    unixPathBase += 2;
                    if (schemeDelimiterEnd + unixPathBase > address.Length)
                    {
                        throw new FormatException("The address " + address + StringResolver.Get(-1034292699));
                    }
                }

                // For a pipe, the next ":" ends the pipe path, and the text after it, without the
                // colon, becomes the path base.
                pathDelimiterStart = address.IndexOf(":", schemeDelimiterEnd + unixPathBase, StringComparison.Ordinal);
                pathDelimiterEnd = pathDelimiterStart + 1;
            }

            if (pathDelimiterStart < 0)
            {
                // With no delimiter, host and port run to the end of the address and the path base
                // is empty.
                pathDelimiterStart = pathDelimiterEnd = address.Length;
            }

            scheme = address.Substring(0, schemeDelimiterStart);

            portString = null;
            port = 0;
            bool hasSpecifiedPortNumber = false;
            if (!isUnixPipe)
            {
                portSeparatorIndex = address.LastIndexOf(":", pathDelimiterStart - 1, pathDelimiterStart - schemeDelimiterEnd, StringComparison.Ordinal);

                if (portSeparatorIndex >= 0)
                {
                    var portIndex = portSeparatorIndex + 1;
                    if (int.TryParse(address.Substring(portIndex, pathDelimiterStart - portIndex), NumberStyles.Integer, CultureInfo.InvariantCulture, out port))
                    {
                        hasSpecifiedPortNumber = true;
                        host = address.Substring(schemeDelimiterEnd, portSeparatorIndex - schemeDelimiterEnd);
                    }
                }

                // Without an explicit port, http gets 80, https gets 443 and any other scheme
                // keeps 0.
                if (!hasSpecifiedPortNumber)
                {
                    // The address string can optionally leave out the port number
                    // e.g. http://localhost/
                    if (string.Equals(scheme, "http", StringComparison.OrdinalIgnoreCase))
                    {
                        port = 80;
                    }
                    else if (string.Equals(scheme, "https", StringComparison.OrdinalIgnoreCase))
                    {
                        port = 443;
                    }
                }
            }

            if (!hasSpecifiedPortNumber)
            {
                host = address.Substring(schemeDelimiterEnd, pathDelimiterStart - schemeDelimiterEnd);
            }

            if (string.IsNullOrEmpty(host))
            {
                throw new FormatException("The address " + address + StringResolver.Get(-1034292699));
            }

            // The stripped pipe path must be rooted for the current platform, for example
            // "/tmp/a.sock" on Unix or "C:/a.sock" on Windows.
            if (isUnixPipe
                && !IsPathRooted(GetUnixPipes(host)))
            {
                throw new FormatException(StringResolver.Get(-1034292726) + address + StringResolver.Get(-1034292699));
            }

            string pathBase;
            if (address[address.Length - 1] == '/')
            {
                pathBase = address.Substring(pathDelimiterEnd, address.Length - pathDelimiterEnd - 1);
            }
            else
            {
                pathBase = address.Substring(pathDelimiterEnd, address.Length - pathDelimiterEnd);
            }

            return new AddressParser(host, pathBase, port, scheme);
        }
    }
}
