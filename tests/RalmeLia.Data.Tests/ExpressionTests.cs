using Microsoft.Extensions.DependencyInjection;
using RalmeLia.Expressions;
using Xunit;

namespace RalmeLia.Data.Tests;

public class ExpressionTests
{
    public class OrderLine
    {
        public decimal Price { get; set; }
        public int Qty { get; set; }
        public string Name { get; set; }

        public static decimal Round2(decimal value, int digits) => Math.Round(value, digits);

        public static int Total(params int[] values) => values.Sum();
    }

    /// <summary>
    /// A new service provider is built on every call, so no parser state carries over between
    /// cases.
    /// </summary>
    private static object Evaluate(string expression, object model)
    {
        var parser = new ServiceCollection().AddEvaluateExpression().BuildServiceProvider()
            .GetRequiredService<IEvaluateExpressionParser>();
        return parser.Parse(new EvaluateParserOptions(expression, "Default", model));
    }

    [Theory]
    [InlineData("price * qty + 1", 11)]
    [InlineData("(price + 0.5) * qty", 12)]
    [InlineData("qty > 3 && name == 'nut' ? 1 : 0", 1)]
    [InlineData("qty % 3 - -2", 3)]
    [InlineData("Round2(price / 3, 2) * 100", 83)]
    [InlineData("Total(qty, 1, 2)", 7)]
    public void EvaluatesExpressionOnModel(string expression, int expected)
    {
        // Worked values: 2.5 * 4 + 1 = 11; (2.5 + 0.5) * 4 = 12; 4 % 3 - -2 = 3; 2.5 / 3 rounds to
        // 0.83, times 100 is 83; 4 + 1 + 2 = 7. The lower-case names bind to the properties.
        var line = new OrderLine { Price = 2.5m, Qty = 4, Name = "nut" };

        Assert.Equal(expected, Convert.ToDecimal(Evaluate(expression, line)));
    }

    [Theory]
    [InlineData("qty * 0.5")]
    [InlineData("qty * 0.5f")]
    public void ParsesDecimalPointLiteralsInAnyCulture(string expression)
    {
        var culture = System.Globalization.CultureInfo.CurrentCulture;
        // de-DE uses a comma as its decimal separator, so 0.5 must still parse as one half here: 4
        // * 0.5 = 2.
        System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
        try
        {
            Assert.Equal(2, Convert.ToDecimal(Evaluate(expression, new OrderLine { Qty = 4 })));
        }
        finally
        {
            // The culture is restored even when the assertion fails, so later tests on this thread
            // run under the culture they expect.
            System.Globalization.CultureInfo.CurrentCulture = culture;
        }
    }

    [Fact]
    public void RejectsBadSyntax()
    {
        Assert.Throws<System.Data.SyntaxErrorException>(() => Evaluate("price * (qty", new OrderLine()));
    }
}
