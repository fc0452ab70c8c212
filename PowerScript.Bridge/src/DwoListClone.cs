/*
 * Adds a Clone extension that requires the concrete DwoList; any other IDwoList implementation
 * throws InvalidCastException.
 */
using DallaVo.Data;

// ReSharper disable once CheckNamespace
namespace PowerScript.Bridge
{
	internal static class DwoListClone
	{
		public static IDwoList<TDwo> Clone<TDwo>(this IDwoList<TDwo> list, IDwExpressionManager exprManager) 
			where TDwo : IDwo<TDwo>
		{
			return ((DwoList<TDwo>)list).Clone(exprManager);
		}
	}
}
