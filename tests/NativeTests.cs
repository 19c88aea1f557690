/*
 * Tests the game's use of the native layer: purchases and restore, the banner, rewarded
 * leaderboard and Facebook links behind the age gate, native settings for music and effects, news
 * images, debug buttons and configuration popups. Native.Store records each requested product in
 * Asked, and a test completes it later with CompletePurchase, followed by a frame so the game can
 * apply the result.
 */
using System;
using System.IO;
using QuadaTix.Framework;
using UnityEngine;
using Xunit;

public class NativeTests : GameTest
{
    static bool AllUnlocked => UnlocksManager.Instance.HasEverythingUnlocked();

    [Fact]
    public void PurchasesRemoveAdsUnlockEverythingAndRestore()
    {
        Boot();
        Assert.Contains("RemoveAds", Play.Buttons);
        Assert.True(Native.Banner.IsShown);
        Run("click RemoveAds");
        // Asked keeps the product ids in request order, so index 0 is RemoveAds here and index 1
        // is the unlock-all purchase below.
        Native.Store.CompletePurchase(Native.Store.Asked[0]);
        Run("frames 1");
        Assert.DoesNotContain("RemoveAds", Play.Buttons);
        // Removing ads hides both the RemoveAds button and the banner.
        Assert.False(Native.Banner.IsShown);
        Run("click Left", "click BuyUnlockAll");
        Native.Store.CompletePurchase(Native.Store.Asked[1]);
        Run("frames 1");
        Assert.True(AllUnlocked);
        Assert.Contains("\"uF\":\"Bean,Chili,Cabbage\",\"uBk\":\"Sky,Space\"", Save);
        // After Show Banner, restoring purchases hides the banner again, since RemoveAds is owned.
        Run("click Show Banner", "click Restore");
        Assert.Contains("[native] restore purchases", Output);
        Assert.False(Native.Banner.IsShown);
    }

    // The purchase asked before a restart arrives after it: a restore, which unlocks but does not save.
    [Fact]
    public void PurchaseNotAskedThisSessionCountsAsRestore()
    {
        Boot();
        Run("click Left", "click BuyUnlockAll");
        var id = Native.Store.Asked[0];
        Boot();
        Native.Store.CompletePurchase(id);
        Run("frames 1");
        Assert.True(AllUnlocked);
        // The unlock-all purchase also removes the RemoveAds button.
        Assert.DoesNotContain("RemoveAds", Play.Buttons);
        Assert.False(File.Exists(SavePath));
    }

    [Fact]
    public void LeaderboardBehindAgeGateSettingsAndFacebook()
    {
        Boot();
        Run("click Leaderboard", "click Facebook");
        Assert.Contains("[native] leaderboard", Output);
        Assert.Contains("[native] facebook page", Output);
        Native.Application.AgeGatePassed = false;
        Run("click Start", "frames 90", "click Pause", "click Quit");
        // With the age gate failed, the Leaderboard button is gone from the menu rebuilt after
        // Quit.
        Assert.DoesNotContain("Leaderboard", Play.Buttons);
        var sound = SoundManager.Instance;
        // The music and sfx switches are applied only when native settings closes: inside it both
        // still read true, and once it closes the menu music object is removed.
        Run("music off", "sfx off", "click Settings");
        Assert.True(sound.AllowMusic && sound.AllowSoundeffect);
        Run("click CloseNativeSettings");
        Assert.False(sound.AllowMusic || sound.AllowSoundeffect);
        Assert.Null(sound.transform.Find("Audio: MenuMusic"));
        Run("music on", "click Settings", "click CloseNativeSettings");
        Assert.True(sound.AllowMusic);
        Assert.NotNull(sound.transform.Find("Audio: MenuMusic"));
    }

    string WritePng()
    {
        // The embedded bytes form the image whose 3 × 2 size the news test checks.
        var path = Path.Combine(DataPath, "news.png");
        File.WriteAllBytes(path, Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAMAAAACCAIAAAASFvFNAAAAEElEQVR4nGP4z8AAQQxwFgBB0gX7h/C5SAAAAABJRU5ErkJggg=="));
        return path;
    }

    [Fact]
    public void NewsShowsButtonWithImage()
    {
        Boot();
        Assert.DoesNotContain("News", Play.Buttons);
        Run("news " + WritePng(), "click News");
        Assert.Contains("News", Play.Buttons);
        var texture = Game.GameController.NewsImages[0].texture;
        Assert.Equal((3, 2), (texture.width, texture.height));
        Assert.Contains("[native] news requested", Output);
    }

    [Fact]
    public void NewsWithMissingFileHidesButton()
    {
        Boot();
        // A later news entry whose file does not exist hides the button again.
        Run("news " + WritePng(), "news " + Path.Combine(DataPath, "gone.png"));
        Assert.DoesNotContain("News", Play.Buttons);
    }

    [Fact]
    public void DebugMenuButtons()
    {
        Boot();
        var layers = LayerScaler.Instance.LayersRoot;
        Run("click Get Coins");
        Assert.Equal(99999, Game.CurrentCoins);
        Run("click Unlock Everything");
        Assert.True(AllUnlocked);
        Assert.Contains("\"uF\":\"Bean,Chili,Cabbage\"", Save);
        Run("click Hide Banner");
        Assert.False(Native.Banner.IsShown);
        Assert.Equal(0f, layers.offsetMin.y);
        Run("click Show Banner");
        Assert.True(Native.Banner.IsShown);
        // The layers root is raised by 150 while the banner shows and by 0 without it.
        Assert.Equal(150f, layers.offsetMin.y);
    }

    [Fact]
    public void NativeEventsShowPopupsThatClose()
    {
        Boot();
        Run("config {}");
        // An empty config raises two popups; splitting the screen text on their content and
        // subtracting 1 counts them, and each needs its own ClosePopup.
        Assert.Equal(2, Screen.Split("Content \"OnConfigurationStateChanged\"").Length - 1);
        Run("click ClosePopup", "click ClosePopup");
        Assert.DoesNotContain("Content", Screen);
    }
}
