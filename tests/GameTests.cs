/*
 * Each test builds level "Main" through MainLevel and Application and drives frames with input set
 * per frame. It then checks the results through the scripts' static fields, PlayerPrefs and the
 * objects found by name. The constructor clears the shared static state first, because xUnit makes
 * a new instance for each test but static fields carry over. JumpToTop and SlamOnto build on Load
 * and Frame to reach a jump's top or a slam onto an obstacle.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnitySampleAssets._2D;
using Xunit;

// The scripts keep static state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test loads level "Main" as the host does and steps the engine's frames with input.
public class GameTests
{
    public GameTests()
    {
        // The file is deleted so that a test can prove a save happened during that test, and
        // DeleteAll empties the cached dictionary, which would otherwise hold the last test's
        // keys. StartScript's flags are not reset here because its Awake resets them on every
        // load.
        File.Delete("PlayerPrefs.txt");
        PlayerPrefs.DeleteAll();
        ScoreScript.score = 0;
        SpawnIce.tutOver = false;
        PlatformerCharacter2D.shakeCamera = false;
        PlatformerCharacter2D.slamming = false;
    }

    static GameObject Player { get { return GameObject.FindWithTag("Player"); } }
    static float Height { get { return Player.transform.position.y; } }

    static GameObject Load(string character = null)
    {
        // This is written before the load's frame runs, so the level's scripts find it when they
        // wake.
        if (character != null)
            PlayerPrefs.SetString("Character", character);
        MainLevel.Register();
        Application.LoadLevel("Main");
        // One frame applies the pending load and builds the level, runs Awake, and then runs a
        // full FixedUpdate, physics and Update pass.
        Application.RunFrame();
        return Player;
    }

    static void Frame(string button = null, params Touch[] touches)
    {
        // The input covers this frame only, because RunFrame resets it at the end.
        Input.SetFrame(button == null ? null : new[] { button }, touches);
        Application.RunFrame();
    }

    static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
            Application.RunFrame();
    }

    static Touch At(float x, float y)
    {
        return new Touch { position = new Vector2(x, y), phase = TouchPhase.Began };
    }

    static GameObject Named(string name)
    {
        return UnityEngine.Object.FindObjectsOfType<GameObject>().FirstOrDefault(g => g.name == name);
    }

    // Starts the game, jumps from the surface and returns near the top of the jump.
    static void JumpToTop(string character = null)
    {
        Load(character);
        Frame("Jump");
        Frame("Jump");
        // Load plus these frames puts 24 frames, or 0.48 s at 0.02 s each, between the load and
        // the return.
        Frames(22);
    }

    // Taps at the top of a jump and moves the obstacle under the player as it falls.
    static GameObject SlamOnto(string name)
    {
        JumpToTop();
        Frame("Jump");
        var obstacle = Named(name);
        // Moves the obstacle onto the player's x at the water line. It then drifts left at 5 units
        // a second, 0.1 a frame.
        obstacle.transform.position = new Vector3(-8f, 0f, 0f);
        // Stops once the obstacle has left the level, or after 10 frames. The returned object
        // keeps its last transform, so callers can still read its position.
        for (int i = 0; i < 10 && Named(name) != null; i++)
            Frame();
        return obstacle;
    }

    [Fact]
    public void TitleFloatsUntilATouchStartsTheGame()
    {
        var player = Load();
        Frames(10);
        Assert.True(PlayerPrefs.HasKey("HighScore"));
        Assert.Equal(0f, Height);
        Assert.Equal(0f, player.GetComponent<Rigidbody2D>().gravityScale);
        Assert.False(StartScript.start);
        // With the camera at (0, 0) and size 6, this tap maps to world (7.5, 1.5), well clear of
        // the buttons on the line y = -4.5.
        Frame(null, At(700f, 300f));
        Frame();
        Assert.True(StartScript.start);
    }

    /// <summary>
    /// Columns are: stored character, body sprite name, whether the body shows, x scale, body
    /// height, enabled Animators and whether the rocket pack shows. "Octopus" is not a known name
    /// and gets the whale setup.
    /// </summary>
    [Theory]
    [InlineData("Seagull", "seagull", true, -3f, 0f, "", false)]
    [InlineData("Whale", "whale", true, 1f, 0f, "Body", false)]
    [InlineData("LaserShark", "whale", false, 1f, 0.65f, "Shark", true)]
    [InlineData("Squid", "whale", false, 1f, 0.65f, "Squid", false)]
    [InlineData("Octopus", "whale", true, 1f, 0f, "Body", true)]
    public void CharacterIsSetUpAtLoad(string character, string sprite, bool shown, float scale, float height, string animators, bool rocketPack)
    {
        var player = Load(character).transform;
        var body = player.Find("Body").GetComponent<SpriteRenderer>();
        Assert.Equal(sprite, body.sprite.name);
        Assert.Equal(shown, body.enabled);
        Assert.Equal(scale, body.transform.localScale.x);
        Assert.Equal(height, body.transform.position.y, 3);
        // The empty string in the Seagull row means that no Animator is enabled.
        Assert.Equal(animators, string.Join(" ", player.GetComponentsInChildren<Animator>().Where(a => a.enabled).Select(a => a.gameObject.name)));
        Assert.Equal(rocketPack, player.Find("RocketPack").GetComponent<SpriteRenderer>().enabled);
    }

    [Fact]
    public void JumpRisesAboutSixUnitsWithBoostShadowAndCamera()
    {
        JumpToTop();
        float before = Height;
        Frame();
        Assert.InRange(before, 5.5f, 6.5f);
        Assert.Equal(1, Player.GetComponent<AudioSource>().plays);
        Assert.True(Player.transform.Find("Body").GetComponent<Animator>().GetBool("TapJump"));
        Assert.InRange(PlatformerCharacter2D.speedBoost, 0.15f, 0.16f);
        // Both the shadow and the camera follow the height read before the last frame. At a height
        // of 6, the shadow's scale is 0.5, the camera's size is 6.1 and the camera's y is 0.1.
        Assert.Equal(1f - before / 4f, Player.GetComponent<PlatformerCharacter2D>().shadow.transform.localScale.x, 4);
        Assert.Equal(6f + before / 60f, Camera.main.orthographicSize, 4);
        Assert.Equal(before / 60f, Camera.main.transform.position.y, 4);
    }

    [Theory]
    [InlineData("Whale")]
    [InlineData("LaserShark")]
    public void TapInTheAirSlamsDownToTheWater(string character)
    {
        JumpToTop(character);
        Frame("Jump");
        float top = Height;
        Frame();
        Assert.True(PlatformerCharacter2D.slamming);
        // One frame of slamming takes the player down by 16 to 20 percent of the height at the
        // top.
        Assert.InRange(Height / top, 0.8f, 0.84f);
        Assert.Equal(character == "Whale", Named("Blowhole(Clone)") != null);
        if (character == "Whale")
            Assert.Null(Named("laser(Clone)"));
        else
            Assert.Equal(top + 10f, Named("laser(Clone)").transform.position.y, 3);
        Frame();
        // Index 1 is the Shark part's Animator, counted whether or not it is enabled, because the
        // search runs Body, Shark, Squid.
        Assert.True(Player.transform.GetComponentsInChildren<Animator>()[1].GetBool("TapSlam"));
        // The rocket pack's y angle is 90 minus the height, within half a degree.
        Assert.InRange(Player.transform.Find("RocketPack").localRotation.eulerAngles.y + Height, 89.5f, 90f);
        Assert.True(PlatformerCharacter2D.slamming);
        Frames(4);
        Assert.True(Height < 0f);
        Assert.False(PlatformerCharacter2D.slamming);
    }

    [Fact]
    public void WaterSplashesShakesAndFloatsBackToTheSurface()
    {
        JumpToTop();
        // Forced on so that the shake shows at the splash.
        PlatformerCharacter2D.shakeCamera = true;
        for (int i = 0; i < 40 && Named("splash(Clone)") == null; i++)
            Frame();
        var splash = Named("splash(Clone)").transform.position;
        // This is 1.75 units ahead of the player's x of -8.
        Assert.Equal(-6.25f, splash.x, 3);
        Assert.Equal(0f, splash.y);
        float lowest = 0f;
        for (int i = 0; i < 10; i++)
        {
            Frame();
            lowest = Math.Min(lowest, Camera.main.transform.position.y);
        }
        Assert.True(lowest < -0.2f);
        Assert.Equal(0f, Camera.main.transform.position.y);
        Assert.False(PlatformerCharacter2D.shakeCamera);
        Assert.Equal(-8f, Player.transform.position.x);
        Assert.Equal(0f, Height);
        Assert.Equal(0f, Player.GetComponent<Rigidbody2D>().gravityScale);
    }

    /// <summary>
    /// The HighScore only rises: a stored 100 stays above the 25 earned.
    /// </summary>
    [Theory]
    [InlineData("Boat", 0, 25, "TwentyFive(Clone)", 25)]
    [InlineData("Boat", 100, 25, "TwentyFive(Clone)", 100)]
    [InlineData("BiggerBoat", 0, 15, "Fifteen(Clone)", 15)]
    public void SlammedBoatScoresAndGoes(string boat, int highScore, int points, string effect, int highScoreAfter)
    {
        PlayerPrefs.SetInt("HighScore", highScore);
        SlamOnto(boat);
        Assert.Null(Named(boat));
        Assert.Equal(points, ScoreScript.score);
        Assert.Equal(highScoreAfter, PlayerPrefs.GetInt("HighScore"));
        Assert.NotNull(Named("explosion(Clone)"));
        Assert.NotNull(Named(effect));
        Assert.True(PlatformerCharacter2D.shakeCamera);
    }

    [Theory]
    [InlineData("Boat")]
    [InlineData("BiggerBoat")]
    [InlineData("Chest")]
    [InlineData("Restarter")]
    public void TouchingWithoutASlamReloadsTheLevel(string obstacle)
    {
        var player = Load();
        // A nonzero score shows that the reload sets it back to 0.
        ScoreScript.score = 40;
        Named(obstacle).transform.position = new Vector3(-8f, 0f, 0f);
        Frame();
        // The first frame asks for the reload, and the second applies it, because LoadLevel only
        // takes effect at the start of the next RunFrame.
        Frame();
        Assert.NotSame(player, Player);
        Assert.Equal(0, ScoreScript.score);
        Assert.True(File.Exists("PlayerPrefs.txt"));
    }

    [Fact]
    public void SlammedChestAddsItsCoinsToTheStoredOnes()
    {
        PlayerPrefs.SetInt("CoinScore", 3);
        var chest = SlamOnto("Chest");
        Assert.Null(Named("Chest"));
        // The stored 3 plus the chest's 5.
        Assert.Equal(8, PlayerPrefs.GetInt("CoinScore"));
        Assert.Equal(chest.transform.position.x + 2.5f, Named("explosion(Clone)").transform.position.x, 3);
        Assert.True(PlatformerCharacter2D.shakeCamera);
    }

    [Fact]
    public void ChestIgnoresAnythingButThePlayer()
    {
        var player = Load();
        // Chest and Gull overlap each other far from the player. Only a player contact may count,
        // so nothing reloads and the chest stays.
        Named("Chest").transform.position = new Vector3(0f, 3f, 0f);
        Named("Gull").transform.position = new Vector3(0f, 3f, 0f);
        Frames(2);
        Assert.Same(player, Player);
        Assert.NotNull(Named("Chest"));
    }

    [Theory]
    [InlineData("StartBoat", 3.5f, 0f, 0f)]
    [InlineData("Gull", 1f, 1f, -90f)]
    public void PlayerContactExplodesTheObstacle(string name, float ahead, float up, float tilt)
    {
        Load();
        var obstacle = Named(name);
        obstacle.transform.position = new Vector3(-8f, 0f, 0f);
        Frame();
        var explosion = Named("explosion(Clone)").transform;
        Assert.Null(Named(name));
        // The obstacle was captured before it went, so its last position is still readable.
        Assert.Equal(obstacle.transform.position.x + ahead, explosion.position.x, 3);
        Assert.Equal(up, explosion.position.y, 3);
        Assert.Equal(tilt, explosion.localRotation.eulerAngles.x);
        Assert.Equal(name == "StartBoat", PlatformerCharacter2D.shakeCamera);
        Assert.Equal(name == "StartBoat", SpawnIce.tutOver);
    }

    [Theory]
    [InlineData(320f, 60f, "Whale", 0, true)]
    [InlineData(480f, 60f, "Squid", 0, true)]
    [InlineData(640f, 60f, "LaserShark", 1, true)]
    [InlineData(320f, 120f, "Squid", 0, false)]
    public void MenuButtonPicksTheCharacterAndReloads(float x, float y, string character, int unlocked, bool reloads)
    {
        var player = Load("Squid");
        ScoreScript.score = 40;
        Frame(null, At(x, y));
        Frame();
        Assert.Equal(reloads, player != Player);
        Assert.Equal(character, PlayerPrefs.GetString("Character"));
        Assert.Equal(unlocked, PlayerPrefs.GetInt("Unlocks"));
        Assert.Equal(unlocked, PlayerPrefs.GetInt("SharkUnlock"));
        Assert.Equal(reloads ? 0 : 40, ScoreScript.score);
    }

    [Fact]
    public void TapUnderwaterQueuesOneJumpThatFiresAStepLater()
    {
        JumpToTop();
        // Waits until the player is below the surface, for at most 40 frames.
        for (int i = 0; i < 40 && Height >= 0f; i++)
            Frame();
        Frame("Jump");
        Frame("Jump");
        Assert.Equal(0f, Height);
        var sound = Player.GetComponent<AudioSource>();
        Frame();
        Assert.Equal(1, sound.plays);
        Frame();
        Assert.Equal(2, sound.plays);
        Frames(5);
        Assert.True(Height > 1f);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void MenuSelectStopsTapsFromStartingUntilTheLevelLoads(bool submit)
    {
        Load();
        if (submit)
            Frame("Submit");
        else
            Frame(null, At(160f, 60f));
        Frame("Jump");
        Frame(null, At(700f, 300f));
        Frame();
        Assert.True(StartScript.menuSelect);
        Assert.False(StartScript.start);
        // StartScript.Awake clears menuSelect when the level is built again.
        Load();
        Assert.False(StartScript.menuSelect);
    }
}
