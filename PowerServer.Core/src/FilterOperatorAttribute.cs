/*
 * Marks a property, once and without inheritance, with the given filter operators, which pass
 * straight to FilterAttribute.
 */
using PowerServer.Core;

[AttributeUsage(AttributeTargets.Property, Inherited = false, AllowMultiple = false)]
internal sealed class FilterOperatorAttribute : FilterAttribute
{
	public FilterOperatorAttribute(params FilterOperator[] filterOperator) : base(filterOperator)
	{
	}
}
