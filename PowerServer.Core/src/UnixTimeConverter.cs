using System;

/// <summary>
/// Unix times, in seconds, as the licence server sends them.
/// </summary>
internal static class UnixTimeConverter
{
    public static DateTime FromUnixTime(long seconds) => DateTimeOffset.FromUnixTimeSeconds(seconds).UtcDateTime;

    /// <summary>
    /// The time as text in the given format, the round-trip one when none is given; null for 0.
    /// </summary>
    public static string? FromUnixTime(long seconds, string? format) => ToText(seconds, format);

    public static string? ToText(long seconds, string? format) => seconds == 0 ? null : FromUnixTime(seconds).ToString(format ?? "O");

    public static DateTime ToDateTime(long seconds) => FromUnixTime(seconds);

    public static DateTime bza(long seconds) => FromUnixTime(seconds);

    public static long Now() => DateTimeOffset.UtcNow.ToUnixTimeSeconds();

    public static long CurrentUnixTime() => Now();
}
