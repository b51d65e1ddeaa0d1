using Xunit;

public class SmokeTests
{
    [Fact]
    public void Place()
    {
        var game = new Game();
        Assert.Equal("succeeded", game.Run("CreatePlace(Tavern, Tavern)"));
        Assert.Equal("failed", game.Run("CreatePlace(Nowhere, Nowhere)"));
    }
}
