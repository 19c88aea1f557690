/*
 * Drives whole game rounds through Host commands and checks game state, screen text and the sound
 * objects that get spawned. The static Play helpers read the player, ammo and UI from the
 * GameManager singleton. They move the player by setting its position directly and then running a
 * frame, so the game reacts before the test asserts. Each fact starts from Boot, usually through
 * Round. Tests that need the tutorial or a second session call Boot and StartRound themselves.
 */
using System.Linq;
using System.Reflection;
using QuadaTix.Framework;
using UnityEngine;
using Xunit;

// Small helpers shared by MenuTests and RoundTests.
static class Play
{
    static GameManager Game => MonoSingleton<GameManager>.Instance;
    public static Transform Player => Game.FartBehaviour.transform;
    public static int Ammo => Game.FartBehaviour.currentAmmoCount;
    /// <summary>
    /// Each playing sound is a child of the SoundManager, so joining their names in child order
    /// gives a searchable string such as "Audio: GameMusic,Audio: Fart1".
    /// </summary>
    public static string Sounds => string.Join(",", Kids(SoundManager.Instance.transform).Select(t => t.name));
    /// <summary>
    /// First throws if no screen line starts with "buttons:".
    /// </summary>
    public static string Buttons => Host.Screen().Split('\n').First(l => l.StartsWith("buttons:"));
    /// <summary>
    /// The first screen line is the layer list, for example "layers: Ingame, Tutorial".
    /// </summary>
    public static string Layers => Host.Screen().Split('\n')[0];
    public static System.Collections.Generic.IEnumerable<Transform> Kids(Transform t) => Enumerable.Range(0, t.childCount).Select(t.GetChild);
    /// <summary>
    /// Find searches only the player's children by name; a missing child makes this throw instead
    /// of returning false.
    /// </summary>
    public static bool On(string child) => Player.Find(child).gameObject.activeSelf;

    // x = -4 keeps the player clear of the segments' items (x 0 and 2).
    public static void Climb(float y)
    {
        Player.position = new Vector3(-4, y, 0);
        Host.Run("frames 1");
    }

    /// <summary>
    /// Spawns a prefab at the player, optionally up units higher, and runs one frame so any pickup
    /// trigger fires before the caller asserts; the returned object lets a test check later whether
    /// it was deactivated.
    /// </summary>
    public static GameObject Put(GameObject prefab, float up = 0)
    {
        var item = Object.Instantiate(prefab, Player.position + Vector3.up * up, Quaternion.identity);
        Host.Run("frames 1");
        return item;
    }

    // Falls out of view, refuses the second chance and the double coins: the round ends and saves.
    public static void Die()
    {
        // A height of -100 is far below the view, and five frames let the game register the fall
        // and offer the revive before both refusals are clicked.
        Player.position = new Vector3(0, -100, 0);
        Host.Run("frames 5");
        Host.Run("click NoRevive");
        Host.Run("click NoThanks");
    }
}

public class RoundTests : GameTest
{
    static Transform Player => Play.Player;

    /// <summary>
    /// Marking the tutorial as seen keeps it from catching taps, and Climb(0) parks the player at
    /// the fixed x and runs a frame.
    /// </summary>
    void Round()
    {
        Boot();
        StartRound();
        Game.SetTutorialAsShowned();
        Play.Climb(0);
    }

    [Fact]
    public void StartMovesTheCameraInThenPlays()
    {
        Boot();
        var menu = Object.FindObjectOfType<MenuPlayer>().GetComponent<Animator>();
        // Thirty frames in, the camera move is still running: status is still Menu, though the
        // menu animator already got GotoGame; sixty frames later the round is live with full ammo
        // and game music.
        Run("click Start", "frames 30");
        Assert.Contains("status Menu", Screen);
        Assert.Contains("GotoGame", menu.Triggers);
        Run("frames 60");
        Assert.Equal("layers: Ingame, Tutorial", Play.Layers);
        Assert.Contains("status Game | score 0 | height 0", Screen);
        Assert.Equal(5, Play.Ammo);
        Assert.Equal("Audio: GameMusic", Play.Sounds);
    }

    [Fact]
    public void TapFartsAndHoldRepeatsAtFireRate()
    {
        Round();
        Run("frames 30"); // praise waits 4 s of game time
        Run("tap");
        var body = Game.FartBehaviour.Rigidbody2D;
        Assert.Equal(4, Play.Ammo);
        Assert.True(body.velocity.y > 10);
        Assert.NotEqual(0f, body.angularVelocity);
        Assert.Contains("Audio: Fart1", Play.Sounds);
        Assert.Equal(1, Play.Kids(Player.Find("EffectContainer")).Count(e => e.gameObject.activeSelf));
        Assert.True(Play.On("Flash"));
        Assert.Contains("GameplayText \"PERFECT!\"", Screen);
        Run("hold 50"); // the press fires, holding fires once more after 0.5 s
        Assert.Equal(2, Play.Ammo);
    }

    [Fact]
    public void AmmoStaysBetweenZeroAndEnergy()
    {
        Round();
        // Five taps spend the five starting shots; only the sixth, on an empty tank, shows
        // RedFlash and plays Empty, and ammo stays at 0.
        for (int i = 0; i < 5; i++)
            Run("tap");
        Assert.Equal(0, Play.Ammo);
        Assert.False(Play.On("RedFlash"));
        Assert.DoesNotContain("Empty", Play.Sounds);
        Run("tap");
        Assert.Equal(0, Play.Ammo);
        Assert.True(Play.On("RedFlash"));
        Assert.Contains("Audio: Empty", Play.Sounds);
        // Energy adds 3 but caps at 5: 0 becomes 3, then 3 + 3 clamps to 5.
        Play.Put(Config.Instance.EnergyPrefab);
        Assert.Equal(3, Play.Ammo);
        Play.Put(Config.Instance.EnergyPrefab);
        Assert.Equal(5, Play.Ammo);
    }

    [Fact]
    public void ScoreAndHighScoreFollowHeightNewHighscoreFromSecondSession()
    {
        Round();
        // Score is a third of the height: 30 gives 10, and 45 later gives 15.
        Play.Climb(30);
        Assert.Contains("Score \"10\"", Screen);
        Assert.Contains("score 10 | height 30 | high score 10", Screen);
        Assert.DoesNotContain("NEW HIGHSCORE", Screen);
        Play.Die();
        // A fresh Boot reads the saved high score of 10 back onto the menu.
        Boot();
        Assert.Contains("Highscore \"10\"", Screen);
        StartRound();
        Play.Climb(45); // tutorial not seen yet this round
        Assert.Contains("high score 15", Screen);
        Assert.DoesNotContain("NEW HIGHSCORE", Screen);
        Game.SetTutorialAsShowned();
        Play.Climb(60);
        Play.Climb(75);
        // The praise appears only after the tutorial is seen and the saved score is beaten, and
        // its sound must play exactly once across both climbs.
        Assert.Contains("GameplayText \"NEW HIGHSCORE!\"", Screen);
        Assert.Single(Play.Sounds.Split(','), s => s == "Audio: NewHighscore");
    }

    [Fact]
    public void SegmentsSpawnAheadAndGoBehindBackgroundTilesFollow()
    {
        Round();
        var map = Game.MapSpawner.transform;
        var tiles = BackgroundSpawner.Instance.transform.Find("Backgrounds");
        // Segments are 24 units apart and start at y 5, so the first three are at 5, 29 and 53.
        Assert.Equal(new float[] { 5, 29, 53 }, Play.Kids(map).Select(s => s.position.y));
        Assert.Equal(3, MapSpawner.CurrentMapSegmentActiveSpawned);
        Assert.Equal(new[] { "SkyStart(Clone)" }, Play.Kids(tiles).Select(t => t.name));
        Play.Climb(200);
        Run("frames 5");
        var rows = Play.Kids(map).Select(s => s.position.y).ToList();
        Assert.Equal(new float[] { 149, 173, 197, 221, 245 }, rows); // up to 60 rows ahead; gone 50 rows past their top
        Assert.Equal(rows.Count, MapSpawner.CurrentMapSegmentActiveSpawned);
        Assert.True(tiles.childCount <= 5 && Play.Kids(tiles).All(t => t.name.StartsWith("SkyTile")));
        // The background tiles must reach at least the player's new height.
        Assert.True(Play.Kids(tiles).Max(t => t.position.y) >= 200);
    }

    [Fact]
    public void PickUpsCoinEnergyMagnetSuperEnergyBoostStop()
    {
        // MagnetLogic caches the player in a static that outlives a restart (reported fault).
        typeof(MagnetLogic).GetField("playerObjs", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        Round();
        var config = Config.Instance;
        Play.Put(config.CoinPrefab);
        Assert.Contains("round coins 1", Screen);
        Assert.Contains("Coins \"1\"", Screen);
        Play.Put(config.MagnetPrefab);
        Assert.True(Game.MagnetModeOn && Play.On("MagnetEffect"));
        Play.Put(config.CoinPrefab, 4); // the player has not fired yet: it hangs still
        // With the magnet on, the coin 4 units above is pulled in within 30 frames and counts
        // without being touched.
        Run("frames 30");
        Assert.Contains("round coins 2", Screen);
        // Three taps leave 2 shots, and energy adds 3 to bring ammo back to 5.
        Run("tap", "tap", "tap");
        Play.Put(config.EnergyPrefab);
        Assert.Equal(5, Play.Ammo);
        Run("tap", "tap");
        Play.Put(config.SuperEnergyPrefab);
        Assert.True(Game.SuperEnergyModeOn && Play.On("SuperEffect"));
        // Super energy refills ammo to 5, and taps spend nothing while it lasts.
        Assert.Equal(5, Play.Ammo);
        Run("tap");
        Assert.Equal(5, Play.Ammo);
        Play.Put(config.BoostPrefab);
        // Boost leaves the velocity at exactly straight up 25.
        Assert.Equal(new Vector2(0, 25), Game.FartBehaviour.Rigidbody2D.velocity);
        Assert.True(Play.On("SpeedStrokes"));
        // A stop block half a unit above is hit: it plays StopHit, deactivates within ten frames
        // and leaves a BreakBlock clone at the scene root.
        var stop = Play.Put(config.StopBlockPrefab, 0.5f);
        Assert.Contains("Audio: StopHit", Play.Sounds);
        Run("frames 10");
        Assert.False(stop.activeSelf);
        Assert.Contains(EngineHost.Roots, r => r.name == "BreakBlock(Clone)");
    }

    [Fact]
    public void CoinCountsOncePowerUpsWearOff()
    {
        Round();
        Play.Put(Config.Instance.CoinPrefab);
        // Moving 3 units away and back puts the player on the coin's spot again; the count stays
        // 1.
        Player.position += Vector3.right * 3;
        Run("frames 2");
        Player.position -= Vector3.right * 3;
        Run("frames 2");
        Assert.Equal(1, Game.CurrentRoundCoins);
        Play.Put(Config.Instance.MagnetPrefab);
        Play.Put(Config.Instance.SuperEnergyPrefab);
        Run("frames 320"); // super energy lasts 5 s, the magnet 8 s
        Assert.False(Game.SuperEnergyModeOn || Play.On("SuperEffect"));
        Assert.True(Game.MagnetModeOn);
        // The 180 extra frames run past the magnet's time, and once both power-ups are gone a tap
        // spends ammo again, 5 down to 4.
        Run("frames 180");
        Assert.False(Game.MagnetModeOn || Play.On("MagnetEffect"));
        Run("tap");
        Assert.Equal(4, Play.Ammo);
    }

    [Fact]
    public void TutorialShowsThriceSlowingThePlayerThenIsSeen()
    {
        Boot();
        StartRound();
        Assert.Equal("layers: Ingame, Tutorial", Play.Layers);
        Run("hold 20"); // before the tutorial is seen a hold fires once
        Assert.Equal(4, Play.Ammo);
        Assert.Equal("layers: Ingame", Play.Layers);
        // Taps whenever the tutorial layer shows and waits otherwise, for at most 50 steps, until
        // tutorialShowned is set; that takes three showings.
        for (int i = 0; i < 50 && !Game.tutorialShowned; i++)
            Run(Play.Layers.Contains("Tutorial") ? "tap" : "frames 10");
        Assert.Equal(3, Game.TutorialView.TutorialCounter);
        Assert.Contains("GameplayText \"\"", Screen); // no praise before the tutorial is seen
        // Thirty-five frames later gravity is below 0.2, and a tap brings it back to 2 and leaves
        // only the Ingame layer.
        Run("frames 35");
        var body = Game.FartBehaviour.Rigidbody2D;
        Assert.True(body.gravityScale < 0.2f);
        Run("tap");
        Assert.Equal("layers: Ingame", Play.Layers);
        Assert.Equal(2f, body.gravityScale);
        // A new session skips the tutorial because it was saved as seen.
        Boot();
        StartRound();
        Assert.Equal("layers: Ingame", Play.Layers);
    }

    [Fact]
    public void TapAsTheTutorialAppearsLeavesLaterTapsFiring()
    {
        Boot();
        // This tap comes 50 frames after Start, as the tutorial appears; the three later tapped
        // showings must still bring the counter to 3.
        Run("click Start", "frames 50", "tap");
        for (int i = 0; i < 3; i++)
            Run("frames 60", "tap");
        Assert.Equal(3, Game.TutorialView.TutorialCounter);
    }

    [Fact]
    public void TutorialComesBackAfterRoundsUntilHighScore50()
    {
        // A round ending at score 10 still brings the tutorial back next round; after a climb to
        // 150, a score of 50, it stays hidden.
        Round();
        Play.Climb(30);
        Play.Die();
        StartRound();
        Assert.Equal("layers: Ingame, Tutorial", Play.Layers);
        Game.SetTutorialAsShowned();
        Play.Climb(150);
        Play.Die();
        StartRound();
        Assert.Equal("layers: Ingame", Play.Layers);
    }
}
