using System.Text.RegularExpressions;
using PowerServer.Tools.Sdk;
using Xunit;

namespace PowerServer.NetBuild.Tests;

public class ESqlExportTests
{
    [Fact]
    public async Task Export_writes_one_field_per_statement_and_later_appends_only_new_ones()
    {
        var dir = ServiceHost.CopySample();
        var est = Path.Combine(dir, "orders.est");
        var options = new ESqlExportOptions
        {
            SolutionDirectory = dir, ApplicationName = "app", Namespace = "Demo",
            ESqlFile = est, CacheDirectory = Path.Combine(dir, "cache"),
        };
        var service = ServiceHost.Get<IESqlExportService>();

        Assert.True(await service.ExportAsync(options, CancellationToken.None));
        var target = Path.Combine(dir, "AppModels", "app", "ESql", "Demo_orders.cs");
        var code = File.ReadAllText(target);
        Assert.Contains("namespace Demo", code);
        Assert.Contains("public static class Demo_orders", code);
        Assert.Contains("public static string SelectOrders = \"SELECT id, name \\r\\n \"", code);
        Assert.Contains("+\"WHERE name = \\\"x\\\"\";", code);
        Assert.Contains("public static string DeleteOrder = \"DELETE FROM orders WHERE id = :id\";", code);

        // Without Republish, a second run appends only the statement that the cache doesn't know.
        File.AppendAllText(est, "UpdateOrder\t03\tUPDATE orders SET name = :name\n");
        Assert.True(await service.ExportAsync(options, CancellationToken.None));
        code = File.ReadAllText(target);
        Assert.Single(Regex.Matches(code, "string SelectOrders"));
        Assert.Contains("public static string UpdateOrder = \"UPDATE orders SET name = :name\";", code);
        Assert.EndsWith("    }\n}\n", code.ReplaceLineEndings("\n"));
    }
}
