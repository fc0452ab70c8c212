/*
 * Read-only view of one table in a FROM clause. It identifies the table by number, names it by
 * schema and name, and carries raw filter text. It also has an optional alias, with a separate
 * flag saying whether the alias is set.
 */
namespace RalmeLia.Data
{
    public interface IFromTable
    {
        int Id { get; }
        string Schema { get; }
        string Name { get; }
        string Alias { get; }
        string WhereRaw { get; }                
        bool AliasDefined { get; }        
    }
}
