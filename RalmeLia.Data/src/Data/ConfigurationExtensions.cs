/*
 * Reads optional boolean flags from configuration, either from the given section or from the
 * DbParam section for a connection key.
 */
using Microsoft.Extensions.Configuration;
using System;

namespace RalmeLia.Data;

internal static class ConfigurationExtensions
{
    public static bool? GetDelimitIdentifier(this IConfiguration configuration, string connectionKey)
    {
        // For key "Main" this reads DbParam:Main:DelimitIdentifier; a missing entry gives null.
        string section = $"DbParam:{connectionKey}";
        return GetDelimitIdentifier(configuration.GetSection(section));
    }

    public static bool? GetTrimSpaces(this IConfiguration configuration, string connectionKey)
    {
        string section = $"DbParam:{connectionKey}";
        return GetTrimSpaces(configuration.GetSection(section));
    }

    public static bool? GetDelimitIdentifier(this IConfiguration configuration)
    {
        var section = configuration.GetSection("DelimitIdentifier");
        // Convert.ToBoolean accepts true or false in any letter case and throws on other text.
        return section.Exists() ? Convert.ToBoolean(section.Value) : null;
    }

    public static bool? GetTrimSpaces(this IConfiguration configuration)
    {
        var section = configuration.GetSection("TrimSpaces");
        return section.Exists() ? Convert.ToBoolean(section.Value) : null;
    }
}
