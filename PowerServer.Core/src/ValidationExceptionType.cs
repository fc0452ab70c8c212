/// <summary>
/// The kind of a validation failure reported to the licence server.
/// </summary>
internal enum ValidationExceptionType
{
    ClientValidation,
    TamperProof
}
