/*
 * Describes a column by name, position, type name and whether its name is defined.
 */
namespace RalmeLia.Data;

public interface IColumn
{
    string Name { get; }

    int Order { get; }

    string TypeName { get; }

    bool NameDefined { get; }
}
