/*
 * Exposes the parsed select items as a read-only list.
 */
using System.Collections.Generic;

namespace DallaVo.Data
{
	interface ISelectClause
	{
		IReadOnlyList<ISelectItem> SelectList { get; }
	}
}
