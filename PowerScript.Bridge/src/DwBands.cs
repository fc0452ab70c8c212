/*
 * Gives indexed and enumerable access to every band of a data object. The four fixed bands come
 * first, followed by each group's header and trailer in group order. The list is a snapshot taken
 * at construction, so groups added later do not appear.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using PowerScript.Bridge;

// ReSharper disable once CheckNamespace
namespace PowerScript.Bridge
{
	internal class DwBands : IDwBands
	{
		private readonly List<IDwReadOnlyBand> _list;
		private readonly IDataObject _dataObject;

		public DwBands(IDataObject dataObject)
		{
			_dataObject = dataObject;

			_list = new List<IDwReadOnlyBand>
			{
				dataObject.DataWindow.Header,
				dataObject.DataWindow.Detail,
				dataObject.DataWindow.Summary,
				dataObject.DataWindow.Footer,
			};

			foreach (var dwGroup in dataObject.Groups)
			{
				_list.Add(dwGroup.Header);
				_list.Add(dwGroup.Trailer);
			}
		}

		public IDwReadOnlyBand this[string name] => _list[GetIndex(name)];

		public IDwReadOnlyBand this[int index] => _list[index];

		/// <summary>
		/// A name such as "Header.2" is split into band type Header and level 2, and only that band
		/// type and level are matched. A name with no suffix returns the first band of the type.
		/// Enum.Parse is case-sensitive and throws for an unknown type. When nothing matches,
		/// FindIndex gives -1 and the indexer then throws ArgumentOutOfRangeException.
		/// </summary>
		private int GetIndex(string name)
		{
			short level = -1;

			int i = name.IndexOf('.');
			// The index must be greater than zero, so a name that starts with a dot is not treated
			// as having a level.
			if (i > 0)
			{
				level = short.Parse(name.Substring(i + 1));
				name = name.Substring(0, i);
			}

			var bandType = (DwBandType)Enum.Parse(typeof(DwBandType), name);
			if (level > -1)
				return _list.FindIndex(o => o.BandType == bandType && o.Level == level);
			else
				return _list.FindIndex(o => o.BandType == bandType);
		}

		public IEnumerator<IDwReadOnlyBand> GetEnumerator() => _list.GetEnumerator();
		IEnumerator IEnumerable.GetEnumerator() => _list.GetEnumerator();

		public int Count => _list.Count;

	}

}
