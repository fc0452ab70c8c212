/*
 * Keeps a case-insensitive registry of SQL character names, filled by Register, so callers can
 * test or look up a name and get NOTHING when it is unknown.
 */
using System.Collections.Generic;

namespace RalmeLia.Data.Informix
{
	public class InformixSqlCharacters : SqlCharacters
	{
		#region Members

		private static readonly IDictionary<string, SqlCharacters> _sqlmembers
            = new Dictionary<string, SqlCharacters>(_members, System.StringComparer.OrdinalIgnoreCase);

        #endregion

        #region Constructor

        protected InformixSqlCharacters(string name) : base(name) { }

		#endregion

		#region Methods

		protected override void Register(string name)
		{
			// The first instance registered under a name keeps that entry; a later duplicate is
			// not stored, but still takes the name for itself.
			if (!_sqlmembers.ContainsKey(name))
			{
				_sqlmembers.Add(name, this);
			}
			_name = name;
		}

		#endregion

		#region Methods

		public static bool IsCharacter(string value)
		{
			return _sqlmembers.ContainsKey(value);
		}

		public static SqlCharacters Parse(string value)
		{
			if (_sqlmembers.ContainsKey(value)) return _sqlmembers[value];
			return SqlCharacters.NOTHING;
		}

		#endregion
	}
}
