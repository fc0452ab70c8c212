/*
 * Exposes a parsed select clause and whether the statement has a union.
 */
namespace DallaVo.Data
{
	interface ISqlSelect
	{
		ISelectClause SelectClause { get; }
		bool HasUnion { get; }
	}
}
