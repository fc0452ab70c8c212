using System;
using System.Data;
using System.Data.Common;
using System.Globalization;

namespace RalmeLia.Data
{
    /// <summary>
    /// Maps one database type name to a CLR type: it creates and configures command parameters,
    /// writes SQL literals and changes values read from the database to the CLR type.
    /// </summary>
    public abstract class TypeMapping
    {
        /// <summary>
        /// The mapping used for DBNull values; its literal is NULL.
        /// </summary>
        public static readonly TypeMapping NullMapping = new NullTypeMapping("NULL");

        protected TypeMapping(string dbTypeName, Type clrType, DbType? dbType = null, bool unicode = false, int? size = null)
        {
            DbTypeName = dbTypeName;
            ClrType = clrType;
            DbType = dbType ?? System.Data.DbType.Object;
            IsUnicode = unicode;
            Size = size;
        }

        public string DbTypeName { get; }

        public Type ClrType { get; }

        /// <summary>
        /// Object when none was given; the parameter's type is then left to the driver.
        /// </summary>
        public DbType DbType { get; }

        public bool IsUnicode { get; }

        public int? Size { get; }

        /// <summary>
        /// The format that GenerateNonNullSqlLiteral applies to a value, with invariant culture.
        /// </summary>
        protected virtual string SqlLiteralFormatString => "{0}";

        /// <summary>
        /// A copy of this mapping under another type name and size.
        /// </summary>
        public abstract TypeMapping Clone(string dbTypeName, int? size);

        /// <summary>
        /// Creates the command's parameter for the given one: name, direction and value (null as
        /// DBNull), then ConfigureParameter sets the type settings.
        /// </summary>
        public virtual DbParameter CreateParameter(DbCommand command, IAdoDbParameter adoDbParameter)
        {
            var parameter = AdoDbParameterBuilder.CreateDbParameter(command, adoDbParameter);
            ConfigureParameter(parameter, adoDbParameter);

            return parameter;
        }

        /// <summary>
        /// Sets the DbType, and the size, precision and scale the parameter carries. The mapping's
        /// own size is used only for output parameters that give none.
        /// </summary>
        protected virtual void ConfigureParameter(DbParameter parameter, IAdoDbParameter adoDbParameter)
        {
            if (DbType != System.Data.DbType.Object)
            {
                parameter.DbType = DbType;
            }

            var adoDbParam = adoDbParameter as AdoDbParameter;
            if (adoDbParam != null && adoDbParam.Size > 0)
            {
                parameter.Size = adoDbParam.Size;
            }
            else if (Size.HasValue && Size.Value > 0 && adoDbParameter.Direction != ParameterDirection.Input)
            {
                parameter.Size = Size.Value;
            }

            if (adoDbParam != null)
            {
                if (adoDbParam.Precision > 0)
                {
                    parameter.Precision = adoDbParam.Precision;
                }
                if (adoDbParam.Scale > 0)
                {
                    parameter.Scale = adoDbParam.Scale;
                }
            }
        }

        /// <summary>
        /// Writes the value as a SQL literal; null and DBNull give NULL.
        /// </summary>
        public virtual string GenerateSqlLiteral(object value)
        {
            if (value == null || value == DBNull.Value)
            {
                return "NULL";
            }

            return GenerateNonNullSqlLiteral(value);
        }

        protected virtual string GenerateNonNullSqlLiteral(object value)
            => string.Format(CultureInfo.InvariantCulture, SqlLiteralFormatString, value);

        /// <summary>
        /// Whether a model property of modelType can take values of this mapping's dbType.
        /// </summary>
        protected virtual bool IsAssignable(Type modelType, Type dbType)
        {
            modelType = Nullable.GetUnderlyingType(modelType) ?? modelType;
            dbType = Nullable.GetUnderlyingType(dbType) ?? dbType;

            return modelType == dbType || modelType.IsAssignableFrom(dbType);
        }

        /// <summary>
        /// Changes a value read from the database to ClrType; null and DBNull give null.
        /// </summary>
        public virtual object ChangeDbType(object dbValue)
        {
            if (dbValue == null || Convert.IsDBNull(dbValue))
            {
                return null;
            }

            var clrType = Nullable.GetUnderlyingType(ClrType) ?? ClrType;
            if (clrType.IsInstanceOfType(dbValue))
            {
                return dbValue;
            }

            return ValueConvert.Convert(dbValue, clrType);
        }

        private sealed class NullTypeMapping : TypeMapping
        {
            public NullTypeMapping(string dbTypeName)
                : base(dbTypeName, typeof(object))
            {
            }

            public override TypeMapping Clone(string dbTypeName, int? size)
                => new NullTypeMapping(dbTypeName);
        }
    }
}
