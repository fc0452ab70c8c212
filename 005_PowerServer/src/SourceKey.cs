/// <summary>
/// TODO
/// </summary>
internal class SourceKey
{
}
