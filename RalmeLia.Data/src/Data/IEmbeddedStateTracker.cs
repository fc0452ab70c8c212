/*
 * Reports the ModelState of a model that is passed as a plain object.
 */
namespace RalmeLia.Data
{
    public interface IEmbeddedStateTracker
    {
        ModelState GetEmbeddedState(object model);
    }
}
