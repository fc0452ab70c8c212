/*
 * Holds the GROUP BY expressions as an unnamed element.
 */
namespace RalmeLia.Data
{
    class GroupElement : SqlElement
    {
        public GroupElement(string[] groupExpressions) : base("")
        {
            this.Expressions = groupExpressions;
        }

        public override SqlElementType ElementType => SqlElementType.GroupBy;

        public string[] Expressions { get; }

        public override SqlElement Clone()
        {
            // The clone shares the same array instance, so changing an entry shows in both.
            return new GroupElement(this.Expressions);
        }
    }
}
