using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using DallaVo.Data;
using Microsoft.Extensions.DependencyInjection;
using PowerServer.Shared.Injection;
using RalmeLia.Data;
using RalmeLia.Data.PostgreSql;
using Xunit;

namespace PowerServer.Core.Tests;

/// <summary>
/// An application's DataWindow over one table, with a retrieval argument.
/// </summary>
[DataWindow("d_p005_pond", DwStyle.Default)]
[Table("p005_pond")]
[DwParameter("minid", typeof(int))]
[DwSelect(@"PBSELECT( VERSION(400) TABLE(NAME=""p005_pond"" ) COLUMN(NAME=""p005_pond.id"") COLUMN(NAME=""p005_pond.name"") WHERE( EXP1 =""p005_pond.id"" OP ="">"" EXP2 ="":minid"" ) ORDER(NAME=""p005_pond.id"" ASC=yes)) ARG(NAME = ""minid"" TYPE = number)")]
public class D_P005_Pond
{
    [Key]
    [DwColumn("p005_pond", fieldName: "id")]
    public int Id { get; set; }

    [DwColumn("p005_pond", fieldName: "name")]
    public string Name { get; set; }
}

/// <summary>
/// DataWindow retrieves as the request handler runs them in a client's transaction.
/// </summary>
public class DataWindowTests
{
    private readonly TransactionCoordinator coordinator = CoreHost.Services.GetRequiredService<TransactionCoordinator>();

    static DataWindowTests()
    {
        var sql = new PostgreSqlDataContext(new PostgreSqlDataContextOptions(CoreHost.PgConnection)).SqlExecutor;
        sql.Execute("drop table if exists p005_pond");
        sql.Execute("create table p005_pond (id int primary key, name varchar(40))");
        sql.Execute("insert into p005_pond values (1, 'Karpfen'), (2, 'Schleie'), (3, 'Hecht')");
    }

    [Fact]
    public async Task Retrieve_ExportsTheRowsOfTheModelWithItsColumns()
    {
        var opened = await coordinator.CreateTransactionAsync("p005_session", CoreHost.Application, CoreHost.Transaction, CoreHost.CacheGroup, string.Empty,
            new RequestConnectTransaction(), CancellationToken.None);
        var request = new DataRequest(CoreHost.Application, "p005", "d_p005_pond") { TransactionId = opened.TransactionId() };
        request.SetArguments(new object[] { 1 });
        request.SetRetrieveId("pond");

        var raw = await coordinator.ExecuteAsync(request, CancellationToken.None);
        Assert.True(raw.IsSuccess, raw.FailedException?.ToString());
        var state = (DynamicQueryState)raw;

        var result = new DataWindowResult(state, 1, "pond", false);
        Assert.True(state.IsSuccess, result.DwSqlErrText);
        Assert.Equal(2, result.Properties[1]);
        Assert.Contains("Schleie", result.Data);
        Assert.DoesNotContain("Karpfen", result.Data);
        Assert.Contains("\"Name\":\"Name\"", result.Columns);
    }

    [Fact]
    public async Task Update_SavesTheRowsTheClientSent()
    {
        var opened = await coordinator.CreateTransactionAsync("p005_session", CoreHost.Application, CoreHost.Transaction, CoreHost.CacheGroup, string.Empty,
            new RequestConnectTransaction(), CancellationToken.None);
        var update = new WindowUpdateRequest(CoreHost.Application, "p005", "d_p005_pond") { TransactionId = opened.TransactionId() };
        // One new row, in the model store layout a retrieve exports; its id stays out of the
        // retrieve test's rows.
        update.SetData(new RequestDataWindowUpdateData
        {
            PrimaryRows = """
                {"identity":"6476d6ed-1e62-4441-a5bb-9a6ac62d0256","version":1,"platform":"C#","mapping-method":2,"modelstore":{"name":"d_p005_pond",
                 "meta-columns":[{"name":"Id","index":0,"datatype":"System.Int32","nullable":0},{"name":"Name","index":1,"datatype":"System.String","nullable":0}],
                 "rows":[{"row-status":3,"columns":{"Id":[0],"Name":["Barsch"]}}]}}
                """,
        });

        var raw = await coordinator.ExecuteAsync(update, CancellationToken.None);

        Assert.True(raw.IsSuccess, raw.FailedException?.ToString());
        Assert.Equal(1, ((DataFormatResponse)raw).AffectedRowCount);
        var sql = new PostgreSqlDataContext(new PostgreSqlDataContextOptions(CoreHost.PgConnection)).SqlExecutor;
        Assert.Equal("Barsch", sql.Scalar<string>("select name from p005_pond where id = 0"));
    }
}
