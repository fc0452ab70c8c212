using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;
using PowerServer.Tools.Sdk;

namespace PowerServer.NetBuild.DWExport;

/// <summary>
/// Reads data that the calling tool passes encrypted: base64 of a 16-byte IV followed by the
/// AES-CBC (PKCS7) encryption of the data's JSON in UTF-8, under the SHA-256 hash of the key.
/// Text that is no such data throws.
/// </summary>
internal static class DataProtector
{
    public static OperationResult<T> Decrypt<T>(string text, string key)
    {
        var data = Convert.FromBase64String(text);
        using var aes = Aes.Create();
        aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(key));
        var json = aes.DecryptCbc(data.AsSpan(16), data.AsSpan(0, 16));
        return new OperationResult<T>(JsonConvert.DeserializeObject<T>(Encoding.UTF8.GetString(json)));
    }
}
