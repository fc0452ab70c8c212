/// <summary>
/// Single initialization hook.
/// </summary>
internal interface IInitializable
{
    void Initialize();
}
