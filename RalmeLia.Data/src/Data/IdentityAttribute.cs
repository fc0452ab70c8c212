namespace RalmeLia.Data
{
    /// <summary>
    /// Marks a property whose column the database fills (an identity column).
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class IdentityAttribute : Attribute
    {
    }
}
