/*
 * Describes a selected column: the column, optional table and column aliases each flagged when
 * defined, its order, and a type name also flagged.
 */
namespace RalmeLia.Data
{
    public interface ISqlColumn
    {
        string TableAlias { get; }

        string Column { get; }

        string ColumnAlias { get; }

        bool TableAliasDefined { get; }

        bool ColumnAliasDefined { get; }

        int Order { get; }

        string TypeName { get; }

        bool TypeNameDefined { get; }
    }
}
