/// <summary>
/// TODO
/// </summary>
internal class ConfigSection
{
}
