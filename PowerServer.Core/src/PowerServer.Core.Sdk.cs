/// <summary>
/// Holds three static byte sequences, a text-stream flag set to true, and two percentage
/// thresholds.
/// </summary>
internal sealed class EncodingPreambles
{
    static readonly byte[] Utf16leMarker = { 0xFF, 0xFE };
    static readonly byte[] Utf16beMarker = { 0xFE, 0xFF };
    static readonly byte[] Utf8Marker = { 0xEF, 0xBB, 0xBF };

    static bool IsTextStream = true;
    static double MinTextThresholdPercentage = 70.0;
    static double MaxBinaryThresholdPercentage = 10.0;
}
