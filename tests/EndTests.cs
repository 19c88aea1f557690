/*
 * Tests what happens when a round ends: death opens SecondChance, which can revive through a
 * rewarded video, then DoubleCoins banks the round's coins. They also cover pause and quit, and
 * the remote config that sets the SecondChance countdown. The static helpers build each scenario
 * from the shared GameTest state (Game, Play, Output, Save, Run), so every test starts with Boot
 * and then drives frames and clicks in order.
 */
using System.IO;
using QuadaTix.Framework;
using UnityEngine;
using Xunit;

public class EndTests : GameTest
{
    /// <summary>
    /// Every test ends a round this way: the player is moved to y = -100 and three frames are
    /// stepped, after which the end layers asserted below are already shown.
    /// </summary>
    static void Die()
    {
        Game.FartBehaviour.transform.position = new Vector3(0, -100, 0);
        Run("frames 3");
    }

    static void Coin()
    {
        // The coin is spawned on the player's own position, so it is collected in the next frame
        // and the round total becomes 1.
        Object.Instantiate(Config.Instance.CoinPrefab, Game.FartBehaviour.transform.position, Quaternion.identity);
        Run("frames 1");
    }

    static void RoundToDeath(bool coin = false)
    {
        StartRound();
        // Marking the tutorial as shown keeps the Tutorial layer out of the round, so the layer
        // assertions see only the end screens.
        Game.SetTutorialAsShowned();
        if (coin)
            Coin();
        Die();
    }

    [Fact]
    public void DieReviveOnceThenDoubleCoinsBanksAndSaves()
    {
        Boot();
        RoundToDeath(true);
        // The first death of a round offers SecondChance; after a revive, the next death in the
        // same round goes straight to DoubleCoins.
        Assert.Equal("layers: SecondChance", Play.Layers);
        Run("click Revive");
        Assert.Contains("[native] rewarded video second_chance", Output);
        Run("frames 3");
        Assert.Equal("layers: Ingame", Play.Layers);
        Assert.Equal(GameplayStatus.Game, Singleton<Events>.Instance.GameplayStatus);
        // The revived round is played on for 90 frames and a tap before dying again.
        Run("frames 90", "tap", "frames 5");
        Die();
        Assert.Equal("layers: DoubleCoins", Play.Layers);
        // Worked number: the one coin from RoundToDeath(true) shows as 1 and doubles to 2.
        Assert.Contains("RoundCoins \"1\" | DoubledCoins \"2\"", Screen);
        Run("click DoubleCoins", "frames 3");
        Assert.Contains("[native] rewarded video double_coins", Output);
        Assert.Equal("layers: Main, Highscore", Play.Layers);
        // The total is 2, not 1 + 2: the doubled amount replaces the round coins rather than
        // adding to them.
        Assert.Equal(2, Game.CurrentCoins);
        Assert.Contains("\"c\":2", Save);
    }

    [Fact]
    public void PauseStopsTimeContinueResumesQuitEndsRound()
    {
        Boot();
        Run("pause");
        Assert.Equal("layers: Main, Highscore", Play.Layers);
        StartRound();
        Run("pause");
        Assert.Contains("Pause", Play.Layers);
        // While paused, timeScale is 0 and the gameplay status reads Menu; Continue restores both.
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(GameplayStatus.Menu, Singleton<Events>.Instance.GameplayStatus);
        Run("click Continue");
        Assert.DoesNotContain("Pause", Play.Layers);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(GameplayStatus.Game, Singleton<Events>.Instance.GameplayStatus);
        Coin();
        // Quit banks the round's single coin and writes it to the save before returning to the
        // menu.
        Run("click Pause", "click Quit");
        Assert.Equal("layers: Main, Highscore", Play.Layers);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(1, Game.CurrentCoins);
        Assert.Contains("\"c\":1", Save);
        Run("frames 130"); // past the 2 s that Continue waits before setting Game
        Assert.Equal(GameplayStatus.Menu, Singleton<Events>.Instance.GameplayStatus);
    }

    [Fact]
    public void RemoteConfigSetsSecondChanceTime()
    {
        Boot();
        // cTO inside gE sets the countdown in seconds; with 2, the layer is still SecondChance at
        // 100 frames and has moved to DoubleCoins by 130.
        Run("config {\"gE\":{\"cTO\":2}}");
        Assert.Equal(2, Game.SecondChanceDuration);
        RoundToDeath();
        Run("frames 100");
        Assert.Equal("layers: SecondChance", Play.Layers);
        Run("frames 30");
        Assert.Equal("layers: DoubleCoins", Play.Layers);
    }

    [Fact]
    public void RemoteConfigWithoutTimeKeepsItAndZeroMeansNoCountdown()
    {
        Boot();
        // An empty config, and a gE without cTO, both leave the earlier value of 3 untouched.
        Run("config {\"gE\":{\"cTO\":3}}", "config {}", "config {\"gE\":{\"x\":1}}");
        Assert.Equal(3, Game.SecondChanceDuration);
        // A value of 0 turns the countdown off, so SecondChance is still waiting after 600 frames.
        Run("config {\"gE\":{\"cTO\":0}}");
        RoundToDeath();
        Run("frames 600");
        Assert.Equal("layers: SecondChance", Play.Layers);
    }

    [Fact]
    public void SecondChanceReturnsNextRoundButNotWithoutVideoAndDoubleCoinsThenShowsNoAds()
    {
        Boot();
        RoundToDeath();
        // Declining both offers ends the round, and the next round offers SecondChance again.
        Run("click NoRevive", "click NoThanks");
        RoundToDeath();
        Assert.Equal("layers: SecondChance", Play.Layers);
        // With video off, the next death skips SecondChance, and DoubleCoins opens NoAds on top
        // instead of playing a video.
        Run("click NoRevive", "click NoThanks", "video off");
        RoundToDeath(true);
        Assert.Equal("layers: DoubleCoins", Play.Layers);
        Run("click DoubleCoins");
        Assert.Equal("layers: DoubleCoins, NoAds", Play.Layers);
        Run("click CloseNoAds", "click NoThanks");
        Assert.Equal("layers: Main, Highscore", Play.Layers);
        // Only the undoubled coin is banked after NoThanks.
        Assert.Equal(1, Game.CurrentCoins);
    }

    // A video closed without reward: no revive, no doubling, the round waits on DoubleCoins.
    [Fact]
    public void VideoClosedWithoutRewardGivesNothing()
    {
        Boot();
        RoundToDeath(true);
        // With reward off, the video closes without reward: the player stays dead and the status
        // stays Menu.
        Run("reward off", "click Revive", "frames 3");
        Assert.DoesNotContain("Ingame", Play.Layers);
        Assert.True(Game.FartBehaviour.Dead);
        Assert.Equal(GameplayStatus.Menu, Singleton<Events>.Instance.GameplayStatus);
        Run("click NoRevive", "click DoubleCoins", "frames 3");
        Assert.Equal("layers: DoubleCoins", Play.Layers);
        // The round still holds its single coin, undoubled, while DoubleCoins waits.
        Assert.Equal(1, Game.CurrentRoundCoins);
        Run("click NoThanks");
        Assert.Equal(1, Game.CurrentCoins);
    }

    [Fact]
    public void DoubleCoinsOfEmptyRoundGivesTen()
    {
        Boot();
        RoundToDeath();
        Run("click NoRevive");
        // An empty round doubles to 10 rather than 0 × 2, so there is a minimum payout.
        Assert.Contains("RoundCoins \"0\" | DoubledCoins \"10\"", Screen);
        Run("click DoubleCoins", "frames 3");
        Assert.Equal(10, Game.CurrentCoins);
    }
}
