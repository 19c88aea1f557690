/*
 * Names the UI layers that UIManager shows and hides.
 */
namespace QuadaTix.Framework
{
    public enum Layer
    {
        Main, Ingame, Tutorial, BackgroundSelection, SecondChance, Restart, DoubleCoins, Pause, Highscore, ExitGame, NotEnoughCoins, NoAds, NoConnection
    }
}
