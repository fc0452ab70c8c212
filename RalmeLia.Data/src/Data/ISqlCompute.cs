/*
 * Describes a computed select expression with an optional alias, its order and a type name.
 */
namespace RalmeLia.Data
{
    public interface ISqlCompute
    {
        string Expression { get; }

        string Alias { get; }

        bool AliasDefined { get; }

        int Order { get; }

        string TypeName { get; }
    }
}
