/*
 * Tests buying and selecting backgrounds, the back key's exit dialog, and ReloadGame, which
 * rebuilds the game scene while the native layer and its handlers stay as they were. They also
 * check that MapSegment.ResetAllPrefabs swaps each item for a fresh copy of its config prefab.
 * BootWithCoins writes a save holding only Bean and Sky with the given coin count before booting.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using QuadaTix.Framework;
using UnityEngine;
using Xunit;

public class MiscTests : GameTest
{
    void BootWithCoins(int coins)
    {
        File.WriteAllText(SavePath, "{\"hS\":0,\"l\":0,\"c\":" + coins + ",\"uF\":\"Bean\",\"uBk\":\"Sky\"}");
        Boot();
    }

    [Fact]
    public void BuyAndSelectBackground()
    {
        BootWithCoins(100);
        // Space costs 100, so 100 coins shows the NEW badge and empties the balance on purchase,
        // while 99 shows no badge.
        Assert.Contains("NewBackgroundAvailable \"NEW\"", Screen);
        Run("click Backgrounds", "click Space");
        Assert.Equal(0, Game.CurrentCoins);
        // Buying a background selects it at once and saves it into uBk.
        Assert.Equal("Space", BackgroundSpawner.Instance.CurrentBackground.name);
        Assert.Contains("\"uBk\":\"Sky,Space\"", Save);
        Run("click CloseBackgrounds");
        Assert.Equal("layers: Main, Highscore", Play.Layers);
        Assert.DoesNotContain("NEW", Screen);
        // The selection is restored from the save on the next Boot.
        Boot();
        Assert.Equal("Space", BackgroundSpawner.Instance.CurrentBackground.name);
    }

    [Fact]
    public void TooFewCoinsForBackgroundShowsNotEnoughCoins()
    {
        BootWithCoins(99);
        Assert.DoesNotContain("NEW", Screen);
        Run("click Backgrounds", "click Space");
        Assert.Contains("NotEnoughCoins", Play.Layers);
        Assert.Equal(99, Game.CurrentCoins);
        Assert.Equal("Sky", BackgroundSpawner.Instance.CurrentBackground.name);
        Assert.False(UnlocksManager.Instance.Backgrounds[1].Unlocked);
    }

    [Fact]
    public void BackKeyShowsExitDialog()
    {
        Boot();
        Run("key escape");
        Assert.Contains("ExitGame", Play.Layers);
        Run("click ExitNo");
        Assert.DoesNotContain("ExitGame", Play.Layers);
    }

    [Fact]
    public void BackKeyIgnoredWhileDialogOpenOrInRound()
    {
        Boot();
        // With the default coins, clicking Space opens NotEnoughCoins; the back key is checked
        // with each dialog in turn open (Backgrounds, NotEnoughCoins, NoAds) and then during a
        // round, and it is ignored every time.
        Run("click Backgrounds", "key escape");
        Assert.DoesNotContain("ExitGame", Play.Layers);
        Run("click Space", "click CloseBackgrounds", "key escape");
        Assert.DoesNotContain("ExitGame", Play.Layers);
        Run("click CloseNotEnoughCoins", "video off", "click Right", "click Right", "click UnlockWithVideo", "key escape");
        Assert.DoesNotContain("ExitGame", Play.Layers);
        // The two Lefts return the carousel from Cabbage to Bean, so StartRound can start.
        Run("click CloseNoAds", "click Left", "click Left");
        StartRound();
        Run("key escape");
        Assert.DoesNotContain("ExitGame", Play.Layers);
    }

    // The purchase and rewarded-video handlers attached to the native layer.
    static int Handlers() => new object[] { Native.Store, Native.Video }
        .SelectMany(part => part.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic).Select(f => f.GetValue(part)))
        .OfType<Delegate>().Sum(d => d.GetInvocationList().Length);

    [Fact]
    public void ReloadGameRebuildsGameScene()
    {
        Boot();
        var game = Game;
        var native = Native;
        var handlers = Handlers();
        Run("click ReloadGame", "frames 1");
        Assert.NotSame(game, Game);
        Assert.Same(native, Native);
        // An equal handler count shows that the reload did not subscribe a second time to purchase
        // or video callbacks.
        Assert.Equal(handlers, Handlers());
        Assert.Equal("layers: Main, Highscore", Play.Layers);
        StartRound();
        Assert.Equal("layers: Ingame, Tutorial", Play.Layers);
    }

    [Fact]
    public void ResetAllPrefabsReplacesItemsWithConfigPrefabs()
    {
        Boot();
        StartRound();
        var segment = Game.MapSpawner.GetComponentInChildren<MapSegment>();
        var old = segment.GetComponentsInChildren<Item>();
        // Items are scaled to 2 first, so a scale of one afterwards proves they were replaced from
        // prefabs rather than kept.
        var kinds = old.Select(i => (i.GetType(), i.transform.position)).ToList();
        foreach (var item in old)
            item.transform.localScale = Vector3.one * 2;
        segment.ResetAllPrefabs(segment.transform);
        var items = segment.GetComponentsInChildren<Item>();
        Assert.Equal(6, segment.transform.childCount);
        // The destroyed originals compare equal to null, following Unity's overloaded equality for
        // destroyed objects.
        Assert.All(old, i => Assert.True(i == null));
        // The replacements keep each original's type and position.
        Assert.Equal(kinds, items.Select(i => (i.GetType(), i.transform.position)));
        Assert.All(items, i => Assert.Equal(Vector3.one, i.transform.localScale));
    }
}
