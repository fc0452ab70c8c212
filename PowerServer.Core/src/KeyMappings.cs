/*
 * Serializes run settings to JSON with System.Text.Json's default options; the output depends only
 * on the settings object, not on the client version passed in.
 */
using System.Collections.Generic;

internal static class KeyMappings
{
    #region [ Fields ]

    private static readonly string _validationURL = "https://localhost:10500/api/Validation/FromContent";

    /// <summary>
    /// Both keys map to the same validation address, one through _validationURL and one written
    /// out.
    /// </summary>
    private static readonly Dictionary<string, string> _credentialDictionary = new()
    {
        {
            "EC6WexueuUe2j1wlwAwO6zoYuO5b/Y0msBkMECi2NiE=",
            _validationURL
        },
        {
            "sIcTxdShLBk4SUbp2b+0f/uJ4enSd/h028iU8FdC8Z0=",
            "https://localhost:10500/api/Validation/FromContent"
        }
    };

    #endregion

    /// <summary>
    /// The run settings a client reads at session start, as JSON.
    /// </summary>
    public static string Encode(RunSettings runSettings, string clientVersion) => System.Text.Json.JsonSerializer.Serialize(runSettings);
}
