using RalmeLia.Data;

internal sealed partial class BlobSelectHandler
{
    /// <summary>
    /// The blob is the row's first value; binary comes back as Base64 text.
    /// </summary>
    private static object ReadBlob(DynamicModel model)
    {
        var value = model.GetValue(0);
        return value is byte[] bytes ? System.Convert.ToBase64String(bytes) : value ?? string.Empty;
    }
}
