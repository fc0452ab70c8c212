namespace RalmeLia.Expressions
{
    /// <summary>
    /// Marks a method parameter of an expression function that must not receive null.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter, AllowMultiple = false, Inherited = true)]
    public class NotBeNullAttribute : Attribute
    {
    }
}
