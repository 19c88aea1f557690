/*
 * Tests the main menu: loading saved progress, saving at round end and on unlocks, and the
 * character carousel. They also cover unlocking by coins or by rewarded videos, and the editor
 * path that stores the save in PlayerPrefs. Saved places a JSON save file before Boot so that
 * startup reads it, and EditorBoot starts the scene as the editor would. The save keys the tests
 * rely on are hS for high score, c for coins, uF for unlocked characters and uBk for unlocked
 * backgrounds.
 */
using System.IO;
using QuadaTix.Framework;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{

    /// <summary>
    /// The file must be written before Boot, because the save is read only at startup.
    /// </summary>
    void Saved(string json) => File.WriteAllText(SavePath, json);

    void EditorBoot()
    {
        Scenes.Start(DataPath);
        // The editor flag is set after Scenes.Start but before any frame runs, so the startup
        // inside the 120 frames already takes the PlayerPrefs path.
        Application.isEditor = true;
        Host.Frames(120);
    }

    [Fact]
    public void SavedProgressLoadsAtStart()
    {
        // Backgrounds[1] is checked as unlocked because Space is the second entry in uBk.
        Saved("{\"hS\":12,\"l\":0,\"c\":77,\"uF\":\"Bean,Chili\",\"uBk\":\"Sky,Space\"}");
        Boot();
        Assert.Contains("Highscore \"12\"", Screen);
        Assert.Contains("Coins \"77\"", Screen);
        Assert.Contains("high score 12 | coins 77", Screen);
        Assert.True(UnlocksManager.Instance.Backgrounds[1].Unlocked);
        Run("click Right");
        Assert.Contains("selected Chili", Screen);
        // Because Chili is already unlocked in the save, the carousel shows Start instead of the
        // unlock buttons.
        Assert.StartsWith("buttons: Start,", Play.Buttons);
    }

    [Fact]
    public void ProgressSavesOnRoundEndUnlockAndPurchase()
    {
        Boot();
        StartRound();
        Game.SetTutorialAsShowned();
        // Climbing 30 and dying leaves a saved high score of 10.
        Play.Climb(30);
        Play.Die();
        Assert.Contains("\"hS\":10", Save);
        // Get Coins gives 99999 and Chili costs 50, so 99949 remains and the unlock is saved at
        // once.
        Run("click Get Coins", "click Right", "click UnlockWithCoins");
        Assert.Contains("\"c\":99949,\"uF\":\"Bean,Chili\"", Save);
        // Two Lefts from Chili pass Bean and land on the UnlockAll slot; completing that purchase
        // saves every character and background.
        Run("click Left", "click Left", "click BuyUnlockAll");
        Native.Store.CompletePurchase(Native.Store.Asked[0]);
        Assert.Contains("\"uF\":\"Bean,Chili,Cabbage\",\"uBk\":\"Sky,Space\"", Save);
        Assert.Contains("[native] save user state", Output);
    }

    [Fact]
    public void EditorSavesToPlayerPrefsAndLoadsFromThem()
    {
        EditorBoot();
        Run("click Get Coins", "click Right", "click UnlockWithCoins");
        // In the editor the same JSON goes to the PlayerPrefs key savegame instead of the save
        // file.
        Assert.Contains("\"c\":99949,\"uF\":\"Bean,Chili\"", PlayerPrefs.GetString("savegame"));
        // The second EditorBoot proves the progress is read back from PlayerPrefs.
        EditorBoot();
        Assert.Contains("coins 99949", Screen);
        Run("click Right");
        Assert.StartsWith("buttons: Start,", Play.Buttons);
    }

    [Fact]
    public void CarouselSelectsAndMenuCharacterFartsAndEats()
    {
        Boot();
        var menu = Object.FindObjectOfType<MenuPlayer>();
        var anim = menu.GetComponent<Animator>();
        Run("click Right");
        Assert.Contains("character Chili | selected Chili", Screen);
        Run("click Left");
        Assert.Contains("character Bean | selected Bean", Screen);
        // Tapping the character plays the Fart trigger and sound and spawns one effect; changing
        // character clears the effect, and about 150 frames later the idle Eat trigger fires.
        Run("click CharacterSlot");
        Assert.Equal(new[] { "Fart" }, anim.Triggers);
        Assert.Contains("Audio: Fart1", Play.Sounds);
        Assert.Equal(1, menu.EffectContainer.childCount);
        Run("click Right");
        Assert.Equal(0, menu.EffectContainer.childCount);
        Run("frames 150");
        Assert.Contains("Eat", anim.Triggers);
    }

    [Fact]
    public void CarouselWrapsAndUnlockAllSlotKeepsTheCharacter()
    {
        Boot();
        // The carousel wraps from Bean to the UnlockAll slot, which keeps showing Bean and
        // replaces Start with BuyUnlockAll.
        Run("click Left");
        Assert.Contains("character Bean | selected UnlockAll", Screen);
        Assert.Contains("BuyUnlockAll", Play.Buttons);
        Assert.DoesNotContain("Start", Play.Buttons);
        Run("click Left");
        Assert.Contains("selected Cabbage", Screen);
        // Order traced: Cabbage, then Right to UnlockAll, then Right wraps to Bean.
        Run("click Right", "click Right");
        Assert.Contains("selected Bean", Screen);
    }

    [Fact]
    public void UnlockWithCoinsOrNotEnoughCoins()
    {
        Boot();
        Run("click Right", "click UnlockWithCoins");
        // Too few coins opens NotEnoughCoins and leaves Chili locked, so the unlock button stays
        // first.
        Assert.EndsWith("NotEnoughCoins", Play.Layers);
        Assert.StartsWith("buttons: UnlockWithCoins,", Play.Buttons);
        Run("click CloseNotEnoughCoins", "click Get Coins", "click UnlockWithCoins");
        Assert.Contains("coins 99949", Screen);
        Assert.StartsWith("buttons: Start,", Play.Buttons);
        Assert.Contains("[native] event unlocked food  Chili", Output);
        StartRound();
        Assert.Contains("character Chili", Screen);
    }

    [Fact]
    public void UnlockByRewardedVideosOrNoAds()
    {
        Boot();
        // Cabbage unlocks by video; with video off, NoAds opens and no video is requested.
        Run("click Right", "click Right", "video off", "click UnlockWithVideo");
        Assert.EndsWith("NoAds", Play.Layers);
        Assert.DoesNotContain("rewarded video", Output);
        Run("click CloseNoAds", "video on", "click UnlockWithVideo", "frames 3");
        Assert.Contains("[native] rewarded video unlock_stuff", Output);
        // Cabbage needs two rewarded videos; one counted view shows 1/2.
        Assert.Contains("Videos \"1/2\"", Screen);
        Run("click UnlockWithVideo", "frames 3");
        Assert.StartsWith("buttons: Start,", Play.Buttons);
        Assert.Contains("selected Cabbage", Screen);
    }

    [Fact]
    public void ExactPriceUnlocksWithheldRewardDoesNotCountCounterLasts()
    {
        // A balance of exactly 50 unlocks Chili and leaves 0, so equal to the price is enough.
        Saved("{\"hS\":0,\"l\":0,\"c\":50,\"uF\":\"Bean\",\"uBk\":\"Sky\"}");
        Boot();
        Run("click Right", "click UnlockWithCoins");
        Assert.Contains("coins 0", Screen);
        Assert.StartsWith("buttons: Start,", Play.Buttons);
        // A video closed without reward leaves the counter at 0/2.
        Run("click Right", "reward off", "click UnlockWithVideo", "frames 3");
        Assert.Contains("Videos \"0/2\"", Screen);
        Run("reward on", "click UnlockWithVideo", "frames 3");
        // The 1/2 after reload shows that the video counter is saved.
        Boot();
        Run("click Right", "click Right");
        Assert.Contains("Videos \"1/2\"", Screen);
    }

    [Fact]
    public void UnlockStringsRoundTripWithoutUnlockAll()
    {
        Boot();
        Assert.Equal("Bean", Game.GetUnlockedFartsString());
        // Unlock Everything saves all three characters.
        Run("click Unlock Everything");
        Assert.Equal("Bean,Chili,Cabbage", Game.GetUnlockedFartsString());
        Assert.Contains("\"uF\":\"Bean,Chili,Cabbage\"", Save);
        // Setting the string changes only the in-memory unlocks and writes no save, so the next
        // Boot reads Bean,Chili,Cabbage again.
        Game.SetUnlockedFartsFromString("Bean,Cabbage");
        Assert.Equal("Bean,Cabbage", Game.GetUnlockedFartsString());
        // FartList[0] never appears in the string: it keeps its unlocked state through
        // SetUnlockedFartsFromString and comes back locked after a reload.
        Assert.True(UnlocksManager.Instance.FartList[0].Unlocked);
        Boot();
        Assert.Equal("Bean,Chili,Cabbage", Game.GetUnlockedFartsString());
        Assert.False(UnlocksManager.Instance.FartList[0].Unlocked);
    }
}
