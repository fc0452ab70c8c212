/*
 * Read-only band list, indexed by position through IReadOnlyList or by band name.
 */
using System.Collections.Generic;

namespace PowerScript.Bridge
{
	public partial interface IDwReadOnlyBands : IReadOnlyList<IDwReadOnlyBand>
	{
		IDwReadOnlyBand this[string name] { get; }
	}
}
