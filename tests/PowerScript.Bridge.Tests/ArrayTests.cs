using PowerScript.Bridge;
using Xunit;

namespace PowerScript.Bridge.Tests;

/// <summary>
/// Script arrays (PbArray, indexed from 1) assigned from and to plain C# arrays, as scripts copy
/// them (ArrayEx.Assign).
/// </summary>
public class ArrayTests
{
    [Fact]
    public void A_script_array_copies_to_a_plain_array_in_place()
    {
        var source = new PbArray<int>(3).Assign(new[] { 4, 5, 6 });

        Assert.Equal(new[] { 4, 5, 6 }, new int[3].Assign(source));
    }

    [Fact]
    public void A_longer_array_is_cut_to_a_bounded_array_length()
    {
        Assert.Equal(new[] { 1, 2, 3 }, new PbArray<int>(3).Assign(new[] { 1, 2, 3, 4 }));
    }

    [Fact]
    public void A_plain_array_fills_an_unbounded_array_from_index_1()
    {
        var array = new PbArray<int>().Assign(new[] { 4, 5, 6 });

        Assert.Equal(new[] { 4, 5, 6 }, array);
        Assert.Equal(4, array[1]);
    }
}
