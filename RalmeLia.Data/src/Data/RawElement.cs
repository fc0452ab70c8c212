/*
 * Holds a raw SQL fragment under an element name; Clone makes a new element with the same text and
 * name.
 */
namespace RalmeLia.Data
{
    class RawElement : SqlElement
    {
        public RawElement(string rawString, string name) : base(name)
        {
            Raw = rawString;
        }

        public string Raw { get; }

        public override SqlElementType ElementType => SqlElementType.RawString;

        public override SqlElement Clone()
        {
            return new RawElement(this.Raw, this.ElementName);
        }
    }
}
