/*
 * A registry attribute carrying an integer order that is fixed at construction and exposed
 * read-only through Order.
 */
using PowerServer.Shared;

internal sealed class RegistryOrderAttribute : RegistryAttribute
{
    private readonly int _order;

    public RegistryOrderAttribute(int order)
    {
        _order = order;
    }

    public int Order => _order;
}
