/*
 * Attaches an UpdateWhereStrategy to a class or struct, one per type, fixed at construction.
 */
namespace RalmeLia.Data
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, AllowMultiple = false, Inherited = true)]
    public class UpdateWhereStrategyAttribute : Attribute, IUpdateWhereStrategy
    {
        public UpdateWhereStrategyAttribute(UpdateWhereStrategy strategy)
        {
            this.UpdateWhereStrategy = strategy;
        }

        public UpdateWhereStrategy UpdateWhereStrategy { get; }
    }
}
