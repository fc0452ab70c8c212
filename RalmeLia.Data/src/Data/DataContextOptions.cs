/*
 * Holds the settings a DataContext reads, with constructor defaults of read-committed isolation, a
 * command timeout of 30, batching off and ANSI outer-join syntax. The connection string and
 * database type can be changed only by subclasses, so ConnectionString stays null until a subclass
 * sets it.
 */
using System.Data;

namespace RalmeLia.Data;

public abstract class DataContextOptions : IDataContextOptions
{
    protected DataContextOptions(DatabaseType databaseType)
    {
        DatabaseType = databaseType;
        // DatabaseType1 has no setter, so it keeps the constructor value even if a subclass later
        // changes DatabaseType.
        DatabaseType1 = databaseType;
        IsolationLevel = IsolationLevel.ReadCommitted;
        CommandTimeout = 30;
        BatchExecuting = false;
        OutJoinSyntax = OutJoinSyntax.ANSI;
    }

    public DatabaseType DatabaseType { get; protected set; }

    public string ConnectionString { get; protected set; }

    public IsolationLevel IsolationLevel { get; set; }

    public int CommandTimeout { get; set; }

    public bool BatchExecuting { get; set; }

    public bool DelimitIdentifier { get; set; }

    public bool TrimSpaces { get; set; }

    internal bool NCharBind { get; set; }

    internal bool DisableBind { get; set; }

    internal bool UseStringConversion { get; set; }

    internal int MaxParameterCountWhenBatchExecuting { get; set; }

    internal bool LongConnection { get; set; }

    internal CreatorKind CreatorKind { get; set; }

    internal DatabaseType DatabaseType1 { get; }

    internal OutJoinSyntax OutJoinSyntax { get; set; }
}
