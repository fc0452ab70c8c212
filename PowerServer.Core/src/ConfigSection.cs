/// <summary>
/// The headers a TaggedValue carries with its message; no member of them is read.
/// </summary>
internal class ConfigSection
{
}
