/*
 * Checks the float extension map at both ends and the middle of a range, and turns off parallel
 * runs for the assembly, since JobTests shares static game state.
 */
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class MapTests
{
    //The ends and the middle of 0..10 land on 100..200
    [Fact]
    public void MapsOneRangeOntoAnother()
    {
        Assert.Equal(100f, 0f.map(from1: 0f, to1: 10f, from2: 100f, to2: 200f));
        Assert.Equal(150f, 5f.map(from1: 0f, to1: 10f, from2: 100f, to2: 200f));
        Assert.Equal(200f, 10f.map(from1: 0f, to1: 10f, from2: 100f, to2: 200f));
    }
}
