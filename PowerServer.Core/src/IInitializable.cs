/// <summary>
/// Puts the server's monitors in their first state, and starts them.
/// </summary>
internal interface IInitializable
{
    void Initialize();

    void Activate();
}
