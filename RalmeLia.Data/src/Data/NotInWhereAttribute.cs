namespace RalmeLia.Data
{
    /// <summary>
    /// Leaves a property's column out of the WHERE clause of updates and deletes.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class NotInWhereAttribute : Attribute
    {
    }
}
