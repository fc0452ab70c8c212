/*
 * Binds SQL Anywhere date and datetime values over ODBC and formats their literals. Date
 * parameters get OdbcType.Date. DateTime values whose millisecond count has a fractional part are
 * sent as invariant-culture strings.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.Odbc;
using System.Globalization;

namespace RalmeLia.Data.Odbc
{
	/// <summary>
	/// Represents DateTime Type Mapping.
	/// </summary>
	public class SqlAnywhereDateTimeTypeMapping : DateTimeTypeMapping
	{

		private const string DateTimeFormatConst = "{0:yyyy-MM-dd HH:mm:ss.FFFFFF}";

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="dbTypeName"></param>
		/// <param name="dbType"></param>
		public SqlAnywhereDateTimeTypeMapping(string dbTypeName, DbType? dbType = null) : base(dbTypeName, dbType)
		{
		}
		/// <summary>
		/// Configure Parameter.
		/// </summary>
		/// <param name="parameter"></param>
		/// <param name="adoDbParameter"></param>
		protected override void ConfigureParameter(DbParameter parameter, IAdoDbParameter adoDbParameter)
		{
			base.ConfigureParameter(parameter, adoDbParameter);

			if (DbType == DbType.Date)
			{
				((OdbcParameter)parameter).OdbcType = OdbcType.Date;
			}
			else
			if (DbType == DbType.DateTime || DbType == DbType.DateTime2)
			{
				if (parameter.Value is DateTime dateTime)
				{
					// Checks whether TotalMilliseconds has a decimal point, which happens when the
					// time has sub-millisecond ticks. For example, 10:00:00.5 is 36000500 ms and
					// stays a DateTime, while 10:00:00.0000005 is 36000000.0005 ms and becomes a
					// string.
					if (Convert.ToString(dateTime.TimeOfDay.TotalMilliseconds, CultureInfo.InvariantCulture).IndexOf(".") > 0)
					{
						// At most six fractional digits are written, so the seventh digit of a
						// tick value is not sent.
						parameter.Value = dateTime.ToString("yyyy-MM-dd HH:mm:ss.FFFFFF", CultureInfo.InvariantCulture);
						parameter.DbType = DbType.String;
					}
				}

			}

		}
		/// <summary>
		/// Clone.
		/// </summary>
		/// <param name="dbTypeName"></param>
		/// <param name="size"></param>
		/// <returns></returns>
		public override TypeMapping Clone(string dbTypeName, int? size)
		{
			// The clone keeps this DbType and ignores the size argument.
			return new SqlAnywhereDateTimeTypeMapping(dbTypeName, DbType);
		}
		/// <inheritdoc/>
		protected override string SqlLiteralFormatString => "'" + DateTimeFormatConst + "'";

	}

}
