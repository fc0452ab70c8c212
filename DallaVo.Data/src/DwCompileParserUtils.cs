/*
 * Holds the shared parameter expressions for the row, the data store and the Dw expression
 * objects. They are created once as statics, so compiled lambdas can refer to the same instances.
 */
using RalmeLia.Expressions;
using System;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace DallaVo.Data
{
    internal class DwCompileParserUtils
    {
        public static ParameterExpression Row = GetParameter(typeof(IDwRow));
        public static ParameterExpression DataStore = GetParameter(typeof(IDataStoreBase));
        public static ParameterExpression DwExpression = GetParameter(typeof(IDwExpression));
        /// <summary>
        /// Same type as Row, but the prefixed name keeps it a separate parameter from Row.
        /// </summary>
        public static ParameterExpression CurrentRow = GetParameter(typeof(IDwRow), "@row_");

        public static object GetDwoValue(IDataStoreBase dataStore, IDwRow row)
        {
            return "";
        }

        private static ParameterExpression GetParameter(Type type, string prefix = null)
        {
            // The name is the type's full name with dots replaced, e.g. "@row_" plus
            // "DallaVo_Data_IDwRow".
            return Expression.Parameter(type, prefix + type.FullName.Replace('.', '_'));
        }
    }
}
