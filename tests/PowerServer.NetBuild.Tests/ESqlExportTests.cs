using System.Text.RegularExpressions;
using Xunit;

namespace PowerServer.NetBuild.Tests;

public class ESqlExportTests
{
    [Fact]
    public void Export_writes_one_field_per_statement_and_later_appends_only_new_ones()
    {
        var dir = ServiceHost.CopySample();
        var est = Path.Combine(dir, "orders.est");
        // The cache folder lets a later run tell the statements it already wrote from new ones.
        string[] args = ["ESqlExport", "--SolutionDirectory", dir, "--ApplicationName", "app", "--Namespace", "Demo",
            "--ESqlFile", est, "--CacheDirectory", Path.Combine(dir, "cache")];

        Assert.Equal(0, ServiceHost.RunMain(args));
        var target = Path.Combine(dir, "AppModels", "app", "ESql", "Demo_orders.cs");
        var code = File.ReadAllText(target);
        Assert.Contains("namespace Demo", code);
        Assert.Contains("public static class Demo_orders", code);
        // A statement that spans lines becomes concatenated literals. Its CR LF is kept as \r\n
        // and its quotes are escaped.
        Assert.Contains("public static string SelectOrders = \"SELECT id, name \\r\\n \"", code);
        Assert.Contains("+\"WHERE name = \\\"x\\\"\";", code);
        Assert.Contains("public static string DeleteOrder = \"DELETE FROM orders WHERE id = :id\";", code);

        // Without Republish, a second run appends only the statement that the cache doesn't know.
        File.AppendAllText(est, "UpdateOrder\t03\tUPDATE orders SET name = :name\n");
        Assert.Equal(0, ServiceHost.RunMain(args));
        code = File.ReadAllText(target);
        Assert.Single(Regex.Matches(code, "string SelectOrders"));
        Assert.Contains("public static string UpdateOrder = \"UPDATE orders SET name = :name\";", code);
        // The new field must land inside the class, so the file still ends with the closing braces
        // of the class and the namespace.
        Assert.EndsWith("    }\n}\n", code.ReplaceLineEndings("\n"));
    }

    [Fact]
    public void Fast_export_appends_a_statement_whose_name_is_in_the_file_but_not_declared()
    {
        var dir = ServiceHost.CopySample();
        // There is no cache folder here. Whether a statement is new is judged from the generated
        // file alone.
        string[] args = ["ESqlExport", "--SolutionDirectory", dir, "--ApplicationName", "app", "--Namespace", "Demo",
            "--ESqlFolder", dir];
        Assert.Equal(0, ServiceHost.RunMain(args));

        // "Order" is part of DeleteOrder; "orders" is the table of the statements.
        File.AppendAllText(Path.Combine(dir, "orders.est"), "Order\t01\tSELECT id FROM orders\norders\t01\tSELECT name FROM orders\n");
        Assert.Equal(0, ServiceHost.RunMain(args));
        var code = File.ReadAllText(Path.Combine(dir, "AppModels", "app", "ESql", "Demo_orders.cs"));
        // DeleteOrder contains "Order" but must not count as its declaration, and it must not be
        // written twice.
        Assert.Single(Regex.Matches(code, "string DeleteOrder"));
        Assert.Contains("public static string Order = \"SELECT id FROM orders\";", code);
        Assert.Contains("public static string orders = \"SELECT name FROM orders\";", code);
    }
}
