internal abstract class RequestHandlerBase
{
    /// <summary>
    /// Implementations map a name and value to a result object.
    /// </summary>
    public virtual object Handle(string name, object value) => value;
}
