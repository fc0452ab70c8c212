/*
 * Database type and connection string are fixed; isolation level, command timeout, batching,
 * identifier delimiting and space trimming can be changed.
 */
using System.Data;

namespace RalmeLia.Data;

public interface IDataContextOptions
{
    DatabaseType DatabaseType { get; }
    string ConnectionString { get; }

    IsolationLevel IsolationLevel { get; set; }

    int CommandTimeout { get; set; }

    bool BatchExecuting { get; set; }

    bool DelimitIdentifier { get; set; }

    bool TrimSpaces { get; set; }
}
