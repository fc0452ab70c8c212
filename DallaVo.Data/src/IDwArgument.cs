/*
 * Adds setters to a read-only argument, including UseOriginal redeclared with new, plus source,
 * column, compute, expression and ADO.NET direction.
 */
namespace DallaVo.Data;

using System.Data;

public interface IDwArgument : IDwReadOnlyArgument, IDw<IDwArgument>
{
    DwArgumentSource Source { get; set; }

    string Name { get; set; }

    string ColumnName { get; set; }

    string ComputeName { get; set; }

    new bool UseOriginal { get; set; }

    IExpressionable<object> Expression { get; set; }

    ParameterDirection Direction { get; set; }
}
