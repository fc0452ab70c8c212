/*
 * Writes converter messages to an ILogger, giving errors, warnings and unsupported items a
 * prefixed format while other levels go out as plain information.
 */
using Microsoft.Extensions.Logging;

namespace PowerServer.NetBuild.DWExport
{
    internal static class DWConverterLogger
    {
        public static void Log(this ILogger logger, DWLogMessage message)
        {
            // Errors and warnings are written at LogLevel.None with an "E" or "W" head so they can
            // be picked out from ordinary information lines.
            if (message.Level == LogLevel.Error || message.Level == LogLevel.Warning)
            {
                string logHead = "";
                var pbt = !string.IsNullOrEmpty(message.DWMetadata.Target) ? Path.GetFileNameWithoutExtension(message.DWMetadata.Target) : "";
                var pbl = message.DWMetadata.Package;
                var e_w = message.Level == LogLevel.Error ? "E" : "W";
                if (!string.IsNullOrWhiteSpace(pbl))
                {
                    // The location JSON holds the target and DataWindow names without extension
                    // plus the package name; row and col are never set here, so they serialize as
                    // 0.
                    var resultstr = System.Text.Json.JsonSerializer.Serialize(new LogInfoLocation(pbt, pbl, Path.GetFileNameWithoutExtension(message.DWMetadata.DwName)));
                    var jdata = System.Text.Encoding.Default.GetBytes(resultstr);
                    // Decoding with ASCII yields one character per byte, so len is the JSON's byte
                    // count under Encoding.Default, giving a head such as "E|<len>|<json> ".
                    var len = System.Text.Encoding.ASCII.GetString(jdata).Length;
                    logHead = $@"{e_w}|{len}|{resultstr} ";
                }
                else
                {
                    // Without a package name no location can be given, so the head is just "E " or
                    // "W ".
                    logHead = $@"{e_w} ";
                }
                logger.Log(LogLevel.None, $@"{logHead}{message.DWMetadata} {message.Level}: {message.Message}");
            }
            else
            {
                logger.LogInformation($@"{message.DWMetadata} {message.Level}: {message.Message}");
            }
        }

        public static void LogUnsupport(this ILogger logger, string message)
        {
            // Unsupported items use the "U " head at LogLevel.None, matching the prefixed form
            // used for errors and warnings.
            logger.Log(LogLevel.None, $@"U {message}");
        }



        /// <summary>
        /// Serialized with its property names as written, which gives keys pbt, pbl, pbobject, row
        /// and col.
        /// </summary>
        class LogInfoLocation
        {
            public LogInfoLocation(string pbt, string pbl, string dw)
            {
                this.pbt = pbt;
                this.pbl = pbl;
                this.pbobject = dw;
            }
            public string pbt { get; }
            public string pbl { get; }
            public string pbobject { get; }
            public int row { get; set; }
            public int col { get; set; }
        }
    }
}
