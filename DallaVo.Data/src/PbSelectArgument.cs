using System;
using System.Data;

namespace DallaVo.Data
{
    /// <summary>
    /// An argument of a PowerBuilder select or procedure: its name, the column it comes from, its
    /// type and direction, and the parameter name and value it is bound with.
    /// </summary>
    internal class PbSelectArgument
    {
        public PbSelectArgument(string name, string columnName, Type argumentType, bool useOriginal, ParameterDirection direction)
        {
            Name = name;
            ColumnName = columnName;
            ArgumentType = argumentType;
            UseOriginal = useOriginal;
            Direction = direction;
        }

        public string Name { get; }

        public string ColumnName { get; }

        public Type ArgumentType { get; }

        public bool UseOriginal { get; }

        public ParameterDirection Direction { get; }

        public string ParameterName { get; set; }

        public object DefaultValue { get; set; }
    }
}
