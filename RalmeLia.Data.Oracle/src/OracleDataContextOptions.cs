/*
 * Holds the Oracle option defaults set in the constructor: the connection string, a LOB fetch size
 * of -1, suppressed decimal cast exceptions, PB outer-join syntax and the mapping of date-time and
 * time to timestamp.
 */
using System;

namespace RalmeLia.Data.Oracle;

public class OracleDataContextOptions : DataContextOptions
{
	public OracleDataContextOptions(string connectionString) : base(DatabaseType.Oracle)
	{
		ConnectionString = connectionString;
		InitialLOBFetchSize = -1;
		SuppressGetDecimalInvalidCastException = true;
        OutJoinSyntax = OutJoinSyntax.PB;
        MapDateTimeAndTimeToTimeStamp = true;
    }

	/// <summary>
	/// The constructor does not set this property, so it keeps the int default of 0.
	/// </summary>
	[Obsolete("Use InitialLOBFetchSize instead")]
	public int InitialLongFetchSize { get; set; }
	public int InitialLOBFetchSize { get; set; }
	public bool SuppressGetDecimalInvalidCastException { get; set; }
	/// <summary>
	/// Not set in the constructor, so it starts as false.
	/// </summary>
	internal bool SPBindingByName { get; set; }
	internal bool MapDateTimeAndTimeToTimeStamp { get; set; }
}
