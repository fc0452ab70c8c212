using PowerScript.Bridge;
using Xunit;

namespace PowerScript.Bridge.Tests;

/// <summary>
/// The built-in string, number and date functions as scripts call them: PbGlobal and the
/// extension methods on string, DateTime and TimeSpan.
/// </summary>
public class FunctionTests
{
    [Fact]
    public void String_functions_cut_find_and_change_text()
    {
        const string text = "hello world";

        Assert.Equal("hello", text.Left(5));
        Assert.Equal("world", text.Mid(6));
        Assert.Equal(4, text.Pos("o"));
        Assert.Equal("Hello World", text.WordCap());
        Assert.Equal("dlrow olleh", text.Reverse());
        Assert.Equal("   ", PbGlobal.Space(3));
        Assert.Null(((string)null).Left(2));
    }

    [Fact]
    public void Number_functions_round_truncate_and_multiply()
    {
        Assert.Equal(2.35m, PbGlobal.Round(2.345, 2));
        Assert.Equal(-3m, PbGlobal.Round(-2.5m, 0));
        Assert.Equal(1.23m, PbGlobal.Truncate(1.239m, 2));
        Assert.Equal(120d, PbGlobal.Fact(5L));
        Assert.Equal(255 + 256 * 128, PbGlobal.RGB(255, 128, 0));
        Assert.Null(PbGlobal.Round((double?)null, 2));
    }

    [Fact]
    public void Date_functions_build_and_move_dates_and_times()
    {
        var date = PbGlobal.Date(2024, 2, 28);

        Assert.Equal(new DateTime(2024, 3, 1), date.RelativeDate(2));
        Assert.Equal(2, date.DaysAfter(new DateTime(2024, 3, 1)));
        Assert.Equal((short)4, date.DayNumber());
        Assert.Equal(new TimeSpan(1, 0, 30), PbGlobal.Time(0, 59, 30).RelativeTime(60));
        Assert.Null(PbGlobal.Date(null, 1, 1).RelativeDate(1));
    }

    [Fact]
    public void Time_adds_microseconds_up_to_999999()
    {
        Assert.Equal(new TimeSpan(0, 10, 15, 45, 500), PbGlobal.Time(10, 15, 45, 500000));
        Assert.Equal(new TimeSpan(0, 10, 15, 45, 0, 500), PbGlobal.Time(10, 15, 45, 500));
        Assert.Equal("Microsecond out of range.", Assert.Throws<ArgumentException>(() => PbGlobal.Time(0, 0, 0, 1000000)).Message);
    }

    [Fact]
    public void String_with_a_display_format_writes_the_value()
    {
        Assert.Equal("ann@example.com", PbGlobal.String("ann@example.com", "[General]"));
        Assert.Equal("($5)", PbGlobal.String(-5m, "$#,##0;($#,##0)"));
    }

    [Theory]
    [InlineData(31, "Precision out of range")]
    [InlineData(-1, "Precision out of range")]
    public void Round_outside_0_to_30_places_is_refused_with_the_resource_text(int places, string message)
    {
        var error = Assert.Throws<ArgumentException>(() => PbGlobal.Round(1.5, places));
        Assert.StartsWith(message, error.Message);
    }

    [Fact]
    public void Date_and_colour_out_of_range_are_refused()
    {
        Assert.Equal("Month out of range.", Assert.Throws<ArgumentException>(() => PbGlobal.Date(2024, 13, 1)).Message);
        Assert.Equal("Color value is out of range.", Assert.Throws<ArgumentException>(() => PbGlobal.RGB(256, 0, 0)).Message);
    }
}
