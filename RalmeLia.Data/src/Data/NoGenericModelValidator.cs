/*
 * Validates models of any type through the object-typed data-annotation validator.
 */
namespace RalmeLia.Data
{
    internal class NoGenericModelValidator : PocoModelValidator<object>
    {
    }
}
