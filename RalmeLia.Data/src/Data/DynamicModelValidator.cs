/*
 * Accepts every DynamicModel without checking it: IsValid always returns true and an empty list of
 * validation results.
 */
using System.ComponentModel.DataAnnotations;

namespace RalmeLia.Data
{
    internal class DynamicModelValidator : IModelValidator<DynamicModel>
    {
        public bool IsValid(DynamicModel model, out List<ValidationResult> validationResults)
        {
            validationResults = new List<ValidationResult>();
            return true;
        }
    }
}
