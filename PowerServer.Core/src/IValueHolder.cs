/// <summary>
/// Three parameterless members: a readiness flag, the current value as object, and Refresh.
/// </summary>
internal interface IValueHolder
{
    bool IsReady();

    object Current();

    void Refresh();
}
