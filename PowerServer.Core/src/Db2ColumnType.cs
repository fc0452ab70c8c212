/// <summary>
/// Column types, each pinned to an explicit number from 0 (Nvarchar) to 34 (Clob), so reordering
/// members keeps their values, a new member needs an unused number, and default(Db2ColumnType) is
/// Nvarchar.
/// </summary>
internal enum Db2ColumnType
{
    Nvarchar = 0,
    Dbclob = 1,
    Graphic = 2,
    Vargraphic = 3,
    Longvarg = 4,
    Longvar = 5,
    Binary = 6,
    Rowid = 7,
    Blob = 8,
    Int = 9,
    BigInt = 10,
    Boolean = 11,
    Bit = 12,
    SmallInt = 13,
    TinyInt = 14,
    Float = 15,
    Real = 16,
    Uniqueidentifier = 17,
    Datalink = 18,
    Varg = 19,
    Char = 20,
    VarChar = 21,
    Interval = 22,
    Xml = 23,
    RowVersion = 24,
    VarBinary = 25,
    VarBin = 26,
    Decimal = 27,
    Datetime = 28,
    Date = 29,
    Time = 30,
    Timestamp = 31,
    Timestz = 32,
    Datetimeoffset = 33,
    Clob = 34
}
