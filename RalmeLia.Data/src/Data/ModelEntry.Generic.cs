/*
 * Typed model entry that starts in a given ModelState.
 */
using System.Dynamic;

namespace RalmeLia.Data
{
    internal class ModelEntry<TModel> : ModelEntry, IModelEntry<TModel>
    {
        public ModelEntry(ModelState modelState) : base(modelState)
        {
        }
    }
}
