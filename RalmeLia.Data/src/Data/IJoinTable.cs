/*
 * Read-only view of one joined table. It gives the table's number, schema and name, its
 * SqlJoinType and its raw ON text. It also has an optional alias, with a separate flag saying
 * whether the alias is set.
 */
namespace RalmeLia.Data
{
    public interface IJoinTable
    {
        int Id { get; }
        string Schema { get; }
        string Name { get; }
        string Alias { get; }        
        string OnRaw { get; }
        SqlJoinType JoinType { get; }                
        bool AliasDefined { get; }        
    }
}
