/*
 * Checks transactions opened through the TransactionCoordinator against PostgreSQL. Each test
 * opens a transaction with a DBParm string and runs named statements from P005Statements through
 * it. It then reads the p005_fish table through a separate data context to see what the table
 * holds. The static constructor recreates the table once before any test runs, and all tests share
 * it. Each test inserts its own fish name, so counting by name keeps their results apart.
 */
using Microsoft.Extensions.DependencyInjection;
using PowerServer.Shared.Injection;
using RalmeLia.Data.PostgreSql;
using Xunit;

namespace PowerServer.Core.Tests;

/// <summary>
/// Transactions a client opens on a configured connection, and the embedded SQL run in them
/// (servers: tests/start-db.sh).
/// </summary>
public class TransactionTests
{
    private readonly TransactionCoordinator coordinator = CoreHost.Services.GetRequiredService<TransactionCoordinator>();

    /// <summary>
    /// The table is dropped first, so each test run starts from an empty table with a fresh serial
    /// id.
    /// </summary>
    static TransactionTests()
    {
        var sql = new PostgreSqlDataContext(new PostgreSqlDataContextOptions(CoreHost.PgConnection)).SqlExecutor;
        sql.Execute("drop table if exists p005_fish");
        sql.Execute("create table p005_fish (id serial primary key, name varchar(40))");
    }

    /// <summary>
    /// Count queries through its own data context rather than the coordinator's transaction, so the
    /// tests measure what reached the table, not what the open transaction sees.
    /// </summary>
    private static long Count(string name)
    {
        var sql = new PostgreSqlDataContext(new PostgreSqlDataContextOptions(CoreHost.PgConnection)).SqlExecutor;
        return sql.Scalar<long>("select count(*) from p005_fish where name = @p0", name);
    }

    /// <summary>
    /// A failed open stops the test at once with the server's error text as the message. Otherwise
    /// it returns the id that every later request must carry.
    /// </summary>
    private async Task<TransactionId> OpenAsync(string dbParm)
    {
        var result = await coordinator.CreateTransactionAsync("p005_session", CoreHost.Application, CoreHost.Transaction, CoreHost.CacheGroup, string.Empty,
            new RequestConnectTransaction { DBParmString = dbParm }, CancellationToken.None);
        Assert.True(result.IsSuccess, result.SqlErrText);
        return result.TransactionId();
    }

    /// <summary>
    /// Runs InsertFish with the name as its only parameter inside the given transaction. It returns
    /// the result without asserting, so each caller decides whether a failure is expected.
    /// </summary>
    private Task<ResultBase> InsertAsync(TransactionId transactionId, string name)
    {
        var query = new TripleStringQuery(CoreHost.Application, "p005", nameof(P005Statements)) { TransactionId = transactionId };
        query.SetSqlId(nameof(P005Statements.InsertFish));
        query.SetParameters(new object[] { name });
        return coordinator.ExecuteAsync(query, CancellationToken.None);
    }

    [Fact]
    public async Task LongConnection_InsertIsKeptOnCommitAndUndoneOnRollback()
    {
        // LongConnection=1 keeps several requests in one transaction, so the rollback undoes Hecht
        // and the later commit keeps Forelle. The same id stays usable after the rollback.
        var transactionId = await OpenAsync("LongConnection=1");

        var inserted = await InsertAsync(transactionId, "Hecht");
        Assert.True(inserted.IsSuccess, inserted.SqlErrText);
        // The reply the client reads: SQL code 0 and the affected row count.
        var reply = new CommandResult(new RequestESqlInsert { AppName = CoreHost.Application }, inserted);
        Assert.Equal((0, 1), (reply.Transaction.SQLCode, reply.Transaction.SQLNRows));
        var rolledBack = await coordinator.RollbackAsync("p005_session", transactionId, false, CancellationToken.None);
        Assert.True(rolledBack.IsSuccess, rolledBack.SqlErrText);
        Assert.Equal(0, Count("Hecht"));

        await InsertAsync(transactionId, "Forelle");
        var committed = await coordinator.CommitAsync("p005_session", transactionId, false, CancellationToken.None);
        Assert.True(committed.IsSuccess, committed.SqlErrText);
        Assert.Equal(1, Count("Forelle"));
    }

    [Fact]
    public async Task ShortConnection_EachRequestCommitsOnItsOwn()
    {
        // With an empty DBParm each request commits by itself, so the later rollback has nothing
        // to undo and Hering is still counted once.
        var transactionId = await OpenAsync(string.Empty);

        var inserted = await InsertAsync(transactionId, "Hering");
        Assert.True(inserted.IsSuccess, inserted.SqlErrText);
        await coordinator.RollbackAsync("p005_session", transactionId, false, CancellationToken.None);

        Assert.Equal(1, Count("Hering"));
    }

    [Fact]
    public async Task Failures_ComeBackAsTheRequestsResult()
    {
        // An id from CreateNext was never opened, so the insert fails and no row reaches the
        // table.
        var unknown = await InsertAsync(TransactionId.CreateNext(), "Aal");
        Assert.False(unknown.IsSuccess);
        Assert.Equal(0, Count("Aal"));

        var transactionId = await OpenAsync("LongConnection=1");
        var query = new TripleStringQuery(CoreHost.Application, "p005", nameof(P005Statements)) { TransactionId = transactionId };
        // A statement id that P005Statements lacks fails the request; the reply maps this to SQL
        // code -1 and names the missing id in its error text.
        query.SetSqlId("NoSuchStatement");
        var missing = await coordinator.ExecuteAsync(query, CancellationToken.None);
        Assert.False(missing.IsSuccess);
        var reply = new CommandResult(new RequestESqlInsert { AppName = CoreHost.Application }, missing);
        Assert.Equal(-1, reply.Transaction.SQLCode);
        Assert.Contains("NoSuchStatement", reply.Transaction.SQLErrText);
    }

    [Fact]
    public async Task Select_RepliesWithTheRowsAndColumns()
    {
        // Zander is inserted on a short connection, so it is committed before the select runs and
        // exactly one matching row is expected.
        var transactionId = await OpenAsync(string.Empty);
        await InsertAsync(transactionId, "Zander");

        var query = new DynamicRequest(CoreHost.Application, "p005", nameof(P005Statements)) { TransactionId = transactionId };
        query.SetSqlId(nameof(P005Statements.SelectFish));
        query.SetParameters(new object[] { "Zander" });
        var selected = await coordinator.ExecuteAsync(query, CancellationToken.None);

        Assert.True(selected.IsSuccess, selected.FailedException?.ToString());
        var reply = new QueryResultWrapper(new RequestESqlSelect { AppName = CoreHost.Application }, selected);
        Assert.True(reply.IsSuccess, reply.Transaction.SQLErrText);
        Assert.Equal((1, 2), (reply.RowCount, reply.ColumnCount));
        Assert.Contains("Zander", reply.ResponseData);
    }
}
