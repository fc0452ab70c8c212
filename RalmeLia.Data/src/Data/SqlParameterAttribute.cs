/*
 * Declares a named, typed parameter on a class or struct; several may be stacked on one type.
 */
using RalmeLia.Commons;
using System.Data;

namespace RalmeLia.Data
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, AllowMultiple = true, Inherited = true)]
    public class SqlParameterAttribute : Attribute, ISqlParameter
    {
        public SqlParameterAttribute(string name, Type dataType)
        {
            this.Name = name;
            this.DataType = dataType;

            Check.NotEmpty(name, nameof(name));
            Check.NotNull(dataType, nameof(dataType));
        }

        public string Name { get; }
        public Type DataType { get; }
        /// <summary>
        /// Fixed to Input; no constructor or setter can change it.
        /// </summary>
        public ParameterDirection Direction => ParameterDirection.Input;
    }
}
