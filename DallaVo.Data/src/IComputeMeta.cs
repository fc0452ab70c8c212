/*
 * Computed-field metadata whose format and value are settable, expression-capable properties.
 */
namespace DallaVo.Data;

public interface IComputeMeta : IDw<IComputeMeta>
{
    IExpressionable<string> Format { get; set; }
    IExpressionable<object> Expression { get; set; }
}
