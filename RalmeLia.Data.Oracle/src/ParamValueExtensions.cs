/*
 * Sets the ArrayBindSize of a ParamValue through an extension method, passing the array as given.
 */
namespace RalmeLia.Data.Oracle;

public static class ParamValueExtensions
{
	public static void SetArrayBindSize(this RalmeLia.Data.ParamValue paramValue, int[] arrayBindSize)
	{
		paramValue.ArrayBindSize = arrayBindSize;
	}
}
