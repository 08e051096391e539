using Xunit;

public class SmokeTests : Play
{
    [Fact]
    public void GameSceneStarts()
    {
        Load("GameScene");
        Frames(2);
        Assert.Equal(500, GameUIManager.instance.goldCount);
    }
}
