/// <summary>
/// Asks for the DataWindow syntax of a SQL select, optionally with the columns' extended
/// attributes.
/// </summary>
internal sealed class SchemaRequest : SqlCommandBase
{
    public override PowerServer.Core.DbRequestKind GetRequestKind() => PowerServer.Core.DbRequestKind.DataStore_Retrieve;

    private bool _extendedAttributes;

    public SchemaRequest(string appName, string namespaceName, string modelName) : base(appName, namespaceName, modelName)
    {
    }

    public bool GetExtendedAttributes() => _extendedAttributes;

    public void SetExtendedAttributes(bool extendedAttributes) => _extendedAttributes = extendedAttributes;
}
