using System;
using System.Data;
using System.Data.Common;
using System.Data.Odbc;

namespace RalmeLia.Data.Odbc
{
	/// <summary>
	/// TimeSpan Type Mapping.
	/// </summary>
	public class SqlAnywhereTimeSpanTypeMapping : TimeSpanTypeMapping
	{

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="storeType"></param>
		/// <param name="dbType"></param>
		public SqlAnywhereTimeSpanTypeMapping(string storeType, DbType? dbType = null) : base(storeType, dbType)
		{

		}
		/// <summary>
		/// Configure Parameter.
		/// </summary>
		/// <param name="parameter"></param>
		/// <param name="adoDbParameter"></param>
		protected override void ConfigureParameter(DbParameter parameter, IAdoDbParameter adoDbParameter)
		{
			// The base configures the parameter first; the override then adjusts input values
			// only.
			base.ConfigureParameter(parameter, adoDbParameter);

			if (parameter.Direction == ParameterDirection.Input)
			{
				if (parameter.Value is TimeSpan timeSpan)
				{
					// Input TimeSpans are sent as text in the invariant "c" format, for example
					// 01:02:03.5000000.
					parameter.Value = timeSpan.ToString();
				}
				// The string type is set even when the value is not a TimeSpan, such as DBNull.
				parameter.DbType = DbType.String;
			}

		}

		/// <summary>
		/// clone.
		/// </summary>
		/// <param name="dbTypeName"></param>
		/// <param name="size"></param>
		/// <returns></returns>
		public override TypeMapping Clone(string dbTypeName, int? size)
		{
			// The size is ignored; the clone keeps only the name and DbType.
			return new SqlAnywhereTimeSpanTypeMapping(dbTypeName, DbType);
		}
	}

}
