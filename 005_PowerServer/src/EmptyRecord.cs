/// <summary>
/// Has no members; used where a type is needed but no data is carried.
/// </summary>
internal sealed class EmptyRecord
{
}
