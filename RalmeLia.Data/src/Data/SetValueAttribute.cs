/*
 * Declares a source-to-target value copy on a property, and a property may carry several;
 * PropertyAttributeInfo collects them into SetValueOperations. The shorter constructors default
 * the strategy to Always and the selector to All.
 */
using RalmeLia.Commons;

namespace RalmeLia.Data
{
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = true, Inherited = true)]
    public class SetValueAttribute : Attribute, ISetValue
    {
        public SetValueAttribute(string source, string target)
            : this(source, target, SetValueStrategy.Always, ModelSelector.All)
        { }

        public SetValueAttribute(string source, string target, SetValueStrategy setValueStrategy)
            : this(source, target, setValueStrategy, ModelSelector.All)
        { }

        public SetValueAttribute(string source, string target, SetValueStrategy setValueStrategy, ModelSelector modelSelector)
        {
            this.Source = source;
            this.Target = target;
            this.SetValueStrategy = setValueStrategy;
            this.ModelSelector = modelSelector;

            // The checks run after assignment, against the stored Source and Target.
            Check.NotEmpty(Source, nameof(Source));
            Check.NotEmpty(Target, nameof(Target));
        }

        public string Source { get; }
        public string Target { get; }
        public SetValueStrategy SetValueStrategy { get; }
        public ModelSelector ModelSelector { get; }
    }



}
