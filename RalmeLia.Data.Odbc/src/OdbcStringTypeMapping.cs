using System;
using System.Data;
using System.Data.Common;

namespace RalmeLia.Data.Odbc
{
    /// <summary>
    /// Strings over ODBC. Sizes are capped at 4000 characters for unicode and 8000 for ansi, and
    /// input parameters are sized against that cap so the driver can reuse one statement.
    /// </summary>
    public class OdbcStringTypeMapping : StringTypeMapping
    {
        protected int _maxSpecificSize;

        public OdbcStringTypeMapping(string dbTypeName, DbType? dbType = null, bool unicode = false, int? size = null)
            : base(dbTypeName, dbType, unicode, size)
        {
            _maxSpecificSize = CalculateSize(unicode, size);
        }

        public override TypeMapping Clone(string dbTypeName, int? size)
            => new OdbcStringTypeMapping(dbTypeName, DbType, IsUnicode, size);

        /// <summary>
        /// A value that fits gets the cap as its size, a longer one -1; output parameters always
        /// get the cap so the returned value fits.
        /// </summary>
        protected override void ConfigureParameter(DbParameter parameter, IAdoDbParameter adoDbParameter)
        {
            base.ConfigureParameter(parameter, adoDbParameter);

            var value = parameter.Value;
            int? valueLength = (value as string)?.Length;
            if (parameter.Direction == ParameterDirection.Output || parameter.Direction == ParameterDirection.InputOutput)
            {
                parameter.Size = _maxSpecificSize;
            }
            else
            {
                parameter.Size = value == null || value == DBNull.Value || valueLength <= _maxSpecificSize
                    ? _maxSpecificSize
                    : -1;
            }
        }

        private static int CalculateSize(bool unicode, int? size)
            => unicode
                ? size != null && size <= 4000 ? size.Value : 4000
                : size != null && size <= 8000 ? size.Value : 8000;
    }

    /// <summary>
    /// Long (unbounded) strings: sent without a size.
    /// </summary>
    public class OdbcLongStringTypeMapping : OdbcStringTypeMapping
    {
        public OdbcLongStringTypeMapping(string dbTypeName, DbType? dbType = null)
            : base(dbTypeName, dbType, dbType != System.Data.DbType.AnsiString)
        {
        }

        public override TypeMapping Clone(string dbTypeName, int? size)
            => new OdbcLongStringTypeMapping(dbTypeName, DbType);

        protected override void ConfigureParameter(DbParameter parameter, IAdoDbParameter adoDbParameter)
        {
            base.ConfigureParameter(parameter, adoDbParameter);
            if (parameter.Direction == ParameterDirection.Input)
            {
                parameter.Size = -1;
            }
        }
    }

    /// <summary>
    /// A single character.
    /// </summary>
    public class OdbcCharTypeMapping : TypeMapping
    {
        public OdbcCharTypeMapping(string dbTypeName, DbType? dbType = null)
            : base(dbTypeName, typeof(char), dbType)
        {
        }

        public override TypeMapping Clone(string dbTypeName, int? size)
            => new OdbcCharTypeMapping(dbTypeName, DbType);

        protected override string GenerateNonNullSqlLiteral(object value)
            => "'" + (value.ToString() == "'" ? "''" : value.ToString()) + "'";
    }
}
