/*
 * Accessor for dynamic models that only passes its factory to the base.
 */
namespace DallaVo.Data;

internal class DwDynamicModelAccessor : DynamicModelAccessor
{
    public DwDynamicModelAccessor(DynamicModelFactory factory)
        : base(factory)
    {
    }
}
