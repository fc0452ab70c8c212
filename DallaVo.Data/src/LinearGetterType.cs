/*
 * Marks each linear read as a value or as the start or end of a group; Value is 0.
 */
namespace DallaVo.Data
{
	public enum LinearGetterType
	{
		Value = 0,
		GroupBegin,
		GroupEnd
	}
}
