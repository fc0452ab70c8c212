/*
 * Class-level row limit; the number is stored with no range check, so zero or negative values
 * pass.
 */
namespace RalmeLia.Data
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, AllowMultiple = false, Inherited = true)]
    public class TopAttribute : Attribute
    {
        public TopAttribute(int number)
        {
            this.TopRows = number;
        }

        public int TopRows { get; }
    }
}
