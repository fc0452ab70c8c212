/*
 * Declares a read-only pairing of an expression string with its typed value.
 */
namespace DallaVo.Data
{
    public interface IReadOnlyExpressionable<TValue>
    {
        string Expression { get; }
        TValue Value { get; }
    }
}
