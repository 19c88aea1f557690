/*
 * Boots the game and checks that the splash reports progress up to 100 before it is hidden, and
 * then that the menu layers and the Main object exist.
 */
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void SplashRunsToHundredThenMenuAndGameAreLoaded()
    {
        Boot();
        Assert.Contains("[native] splash progress 50", Output);
        Assert.Contains("[native] splash progress 100", Output);
        Assert.True(Output.IndexOf("[native] splash progress 100") < Output.IndexOf("[native] splash hidden"));
        Assert.Contains("layers: Main, Highscore", Screen);
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<Renrebex.Game.Main>());
    }
}
