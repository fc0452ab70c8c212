/*
 * String mapping for ASE over ODBC that caps parameter sizes at a limit fixed when the mapping is
 * built. Output and input-output parameters always get that limit. Other parameters get the limit
 * when the value fits and -1 when it is longer.
 */
using System;
using System.Data.Common;
using System.Data;

namespace RalmeLia.Data.Odbc
{
    public class OdbcAseStringTypeMapping : OdbcStringTypeMapping
    {
        const int DEFAULT_SIZE = 8000;

        public OdbcAseStringTypeMapping(string dbTypeName, DbType? dbType, bool unicode = false, int? size = default)
            : base(dbTypeName, dbType, unicode, size)
        {
            _maxSpecificSize = CalculateSize(unicode, size);
        }

        public override TypeMapping Clone(string dbTypeName, int? size)
        {
            return new OdbcAseStringTypeMapping(dbTypeName, DbType, IsUnicode, size);
        }

        protected override void ConfigureParameter(DbParameter parameter, IAdoDbParameter adoDbParameter)
        {
            object value = parameter.Value;
            string valueString = value as string;
            int? valueLength = value is string
                ? valueString!.Length
                : (value as byte[])?.Length;

            if ((parameter.Direction == ParameterDirection.Output) ||
                (parameter.Direction == ParameterDirection.InputOutput))
            {
                // Not ideal, but ensures there is room when using output parameters
                parameter.Size = _maxSpecificSize;
            }
            else
            {
                // With a limit of 900, abc gets 900 and a 1000-character string gets -1. Null and
                // DBNull get 900. ReturnValue parameters also take this path.
                parameter.Size = value == null || value == DBNull.Value || valueLength <= _maxSpecificSize
                    ? _maxSpecificSize
                    : -1;
            }
        }

        /// <summary>
        /// Unicode mappings cap at 8192 and others at 16384. A null size takes the cap, and any
        /// size at or under the cap passes through unchanged, including 0 or a negative. For
        /// example, size 450 with unicode stays 450.
        /// </summary>
        private static int CalculateSize(bool unicode, int? size)
        {
            return unicode
                ? size != null && size <= 8192
                    ? size.Value
                    : 8192
                : size != null && size <= 16384
                    ? size.Value
                    : 16384;
        }
    }
}
