/*
 * Describes a parameter by its name, its CLR data type and an ADO.NET ParameterDirection such as
 * input or output.
 */
using System.Data;

namespace RalmeLia.Data;

public interface ISqlParameter
{
    string Name { get; }

    Type DataType { get; }

    ParameterDirection Direction { get; }
}
