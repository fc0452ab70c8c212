/*
 * Validates one model: it returns a bool and hands the ValidationResult list back through the out
 * parameter.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace RalmeLia.Data
{
    public interface IModelValidator<TModel>
    {
        bool IsValid(TModel model, out List<ValidationResult> validationResults);
    }
}
