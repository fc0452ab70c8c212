/*
 * Maps application names to their configurations, with names matched case-insensitively, so
 * "Sales" and "sales" share one entry.
 */
using System;
using System.Collections.Concurrent;

namespace PowerServer.Core
{
    public class ApplicationOptions : ConcurrentDictionary<string, ApplicationConfiguration>
    {
        public const string Position = "Applications";

        public ApplicationOptions() : base(StringComparer.OrdinalIgnoreCase) { }
    }
}
