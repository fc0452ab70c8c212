/*
 * Pairs a log level with the DataWindow metadata it concerns; the message text is optional and may
 * be set after construction.
 */
using Microsoft.Extensions.Logging;

namespace PowerServer.NetBuild.DWExport
{
    public class DWLogMessage
    {
        public DWLogMessage(LogLevel level, IDWMetadata dWMetadata)
        {
            Level = level;
            DWMetadata = dWMetadata;
        }

        public LogLevel Level { get; }

        public IDWMetadata DWMetadata { get; }

        public string? Message { get; set; }
    }
}
