/// <summary>
/// TODO
/// </summary>
internal class DatabaseSyntaxInfo
{
}
