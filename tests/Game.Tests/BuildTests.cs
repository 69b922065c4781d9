using Xunit;

public class BuildTests
{
    [Fact]
    public void HostBuilds()
    {
        Assert.Equal(0, Program.Main(new string[0]));
    }
}
