/*
 * Read-only gradient repetition: mode and count are short expressionables, and length is an int
 * expressionable.
 */
using DallaVo.Data;

namespace PowerScript.Bridge
{
	public partial interface IDwReadOnlyRepetition // Gradient.Repetition
	{
		// Read-only properties from Gradient.Repetition
		IReadOnlyExpressionable<short> Mode { get; }
		IReadOnlyExpressionable<short> Count { get; }
		IReadOnlyExpressionable<int> Length { get; }
	}
}
