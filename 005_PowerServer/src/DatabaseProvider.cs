/// <summary>
/// TODO
/// </summary>
internal class DatabaseProvider
{
}
