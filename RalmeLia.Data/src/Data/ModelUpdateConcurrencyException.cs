namespace RalmeLia.Data;

/// <summary>
/// Raised when an update or delete finds no row to change, because the row was changed or removed
/// after it was read.
/// </summary>
internal class ModelUpdateConcurrencyException : ModelUpdateException
{
    public ModelUpdateConcurrencyException(string message, ModelUpdateInfo modelUpdateInfo)
        : base(message, null, modelUpdateInfo)
    {
    }
}
