namespace DallaVo.Data.AspNetCore
{
    /// <summary>
    /// The type code of a retrieval argument (its third entry) or of a combined request's
    /// additional data. The numbers are the column type codes that a retrieve result sends
    /// (DwRetrieveResultAdapter.ToPBType): Bool 1, Int 2, Long 3, Decimal 4, Time 5, DateTime 7,
    /// String 8, Char 11 ... LongLong 17.
    /// </summary>
    internal enum PBType
    {
        Number,
        Bool,
        Int,
        Long,
        Decimal,
        Time,
        Date,
        DateTime,
        String,
        Real,
        Byte,
        Char,
        Float,
        Double,
        Uint,
        Ulong,
        Blob,
        LongLong,
        Handle,
        Timestamp
    }

    /// <summary>
    /// The category of a retrieval argument (its first entry); an array argument binds as an array
    /// of its type.
    /// </summary>
    internal enum ParameterCategory
    {
        ValueType = 1,
        Array
    }
}
