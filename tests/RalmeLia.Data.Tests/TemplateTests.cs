using Xunit;

namespace RalmeLia.Data.Tests;

public class TemplateTests
{
    public class Item
    {
        public string Name { get; set; }
        public int Qty { get; set; }
    }

    private static string Export(string content, object data)
    {
        var template = new DataTemplate();
        template.LoadContent(content);
        return TemplateExporter.Export(data, template);
    }

    [Fact]
    public void ExportsRowsThroughTemplate()
    {
        var items = new List<Item> { new Item { Name = "a&b", Qty = 1 }, new Item { Name = "c", Qty = 3 } };

        var text = Export("<items>@foreach{<item name=\"@(Name)\">@(Qty * 2)</item>}</items>", items);

        // "a&b" is escaped in the attribute, and Qty * 2 gives 2 and 6.
        Assert.Equal("<items><item name=\"a&amp;b\">2</item><item name=\"c\">6</item></items>", text);
    }

    [Fact]
    public void ExportsProjectedRows()
    {
        // A deferred LINQ projection rather than a list, so the exporter must accept any sequence.
        var items = new List<int> { 1, 3 }.Select(q => new Item { Name = "n", Qty = q });

        var text = Export("<items>@foreach(orderby(\"Qty desc\")){<item>@(Qty * 2)</item>}</items>", items);

        // Ordering by Qty descending puts 3 before 1, giving 6 then 2.
        Assert.Equal("<items><item>6</item><item>2</item></items>", text);
    }

    [Fact]
    public void BadExpressionFallsBackToDefault()
    {
        var text = Export("<total>@(Qty * ?? 0)</total>", new List<Item> { new Item { Qty = 1 } });

        // The expression does not parse, so the value after ?? is written.
        Assert.Equal("<total>0</total>", text);
    }

    [Fact]
    public void NullValueFallsBackToDefault()
    {
        // Name is null, so the bare word after ?? is written as text.
        var text = Export("<name>@(Name ?? none)</name>", new List<Item> { new Item { Qty = 1 } });

        Assert.Equal("<name>none</name>", text);
    }
}
