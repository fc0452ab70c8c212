/*
 * One set-value rule: a source, a target, the SetValueStrategy and the ModelSelector.
 */
namespace RalmeLia.Data
{
    public interface ISetValue
    {
        string Source { get; }

        string Target { get; }

        SetValueStrategy SetValueStrategy { get; }

        ModelSelector ModelSelector { get; }
    }
}
