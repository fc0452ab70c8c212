using System.ComponentModel.DataAnnotations;

namespace RalmeLia.Data
{
    internal class PocoModelValidator<TModel> : IModelValidator<TModel>
    {
        public bool IsValid(TModel model, out List<ValidationResult> validationResults)
        {
            var validationContext = new ValidationContext(model);
            validationResults = new List<ValidationResult>();
            // validateAllProperties makes every validation attribute run, not only Required.
            return Validator.TryValidateObject(model, validationContext, validationResults, validateAllProperties: true);
        }
    }
}
