/*
 * Drives the game's scripts through the stub player loop and asserts what they leave visible.
 * Covered are window and screen setup, skins, the generated level, movement, platform speeds, the
 * jump and rocket bonuses, score, level goals, the kill zone, the camera and the text front end in
 * Program.Main. xUnit makes a new instance for each test, so the constructor rebuilds the scene
 * and runs Awake and Start before each test. Tests needing a second scene rebuild it themselves.
 * The helpers step Engine.Frame a fixed number of times or until a condition holds.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine's state is static: these run one after another, each on a newly built scene.
public class GameTests
{
    /// <summary>
    /// deltaTime is reset because the rocket test sets it to 0.01. Input.held is cleared because
    /// the arrow test replaces it with a set that still holds LeftArrow.
    /// </summary>
    public GameTests() { Time.deltaTime = 0.02f; Input.held.Clear(); Program.BuildScene(); Engine.Begin(); }

    static GameObject Get(string name) => Program.Find(name);
    static Perso Perso => Program.player.GetComponent<Perso>();
    static Vector3 Position => Program.player.transform.position;
    static float Vy => Program.player.GetComponent<Rigidbody>().velocity.y;
    static string Skin => Program.player.GetComponent<Renderer>().sharedMaterial.name;
    static float CameraY => Get("Camera").transform.position.y;
    static void Frames(int n) { for (var i = 0; i < n; i++) Engine.Frame(); }
    /// <summary>
    /// Capped at 1000 frames, so a condition that never comes true ends the loop, and the assertion
    /// after the call decides.
    /// </summary>
    static void Until(System.Func<bool> done) { for (var i = 0; i < 1000 && !done(); i++) Engine.Frame(); }
    /// <summary>
    /// Waits for the first frame whose vertical velocity is upward, which is after a landing, and
    /// returns that velocity.
    /// </summary>
    static float Bounce() { Until(() => Vy > 0); return Vy; }
    /// <summary>
    /// At y -1 the copy is met first: the player's 1-high box overlaps it below y -0.25, but
    /// overlaps the start platform at y -2 only below y -1.25.
    /// </summary>
    static void Spawn(string prefab) => GameObject.Instantiate(Get(prefab), new Vector3(0, -1, 0), Quaternion.identity);

    [Fact]
    public void StartSetsWindowCameraScreensAndFirstSkin()
    {
        Assert.Equal((720, 1080, false), (Screen.width, Screen.height, Screen.fullScreen));
        Assert.Same(Perso, SuiviCamera.perso);
        Assert.Equal(new[] { false, true, false, false, false },
            new[] { "TimerFusee", "Objectif1", "Objectif2", "Victoire", "Defaite" }.Select(n => Get(n).activeSelf));
        Assert.Equal("Skin1", Skin);
    }

    [Fact]
    public void SkinButtonsSwapTheMaterial()
    {
        Program.player.SendMessage("ChoixPerso3", null);
        Assert.Equal("Skin3", Skin);
    }

    [Fact]
    public void LevelHoldsOnePlatformAtEachOfItsSteps()
    {
        Get("Generateur").SendMessage("GenererPlateformes", null);
        // Skip(1) drops the start platform copy made by BuildScene. The prefabs are left out
        // because they are inactive, and Engine.objects keeps creation order.
        var level = Engine.objects.Where(g => g.activeSelf && g.GetComponent<Plateformes>() != null).Skip(1).ToList();
        Assert.Equal(510, level.Count);
        Assert.Equal(510, level.Select(g => (g.transform.position.x, g.transform.position.y)).Distinct().Count());
        Assert.Equal(new[] { "Untagged", "BonusSaut", "BonusFusee", "BonusSaut" }, new[] { 0, 8, 18, 504 }.Select(i => level[i].tag));
        var y = 0f;
        foreach (var p in level.Select(g => g.transform.position))
        {
            // Each platform is 1 to 5 above the previous one, the first measured from y 0.
            Assert.InRange(p.y - y, 1, 5);
            Assert.InRange(p.x, -6, 6);
            y = p.y;
        }
    }

    [Fact]
    public void ArrowKeysMoveTheFixedStepEachFrame()
    {
        Input.held.Add(KeyCode.RightArrow);
        Frames(10);
        // The expected 0.15 per frame gives 1.5 after 10 frames right. Twenty frames left then
        // bring it from 1.5 to -1.5.
        Assert.Equal(1.5, Position.x, 3);
        // A new set, so RightArrow is no longer held.
        Input.held = new() { KeyCode.LeftArrow };
        Frames(20);
        Assert.Equal(-1.5, Position.x, 3);
    }

    [Fact]
    public void PlatformsSetTheVelocityToTheirSpeed()
    {
        // 12 and 18 are the speeds given to the two prefabs in Program.Prefab.
        Assert.Equal(12, Bounce());
        Program.BuildScene();
        Engine.Begin();
        Spawn("PlateformeBonusSaut");
        Assert.Equal(18, Bounce());
    }

    [Fact]
    public void JumpBonusColourLastsThenTheChosenSkinComesBack()
    {
        Spawn("PlateformeBonusSaut");
        Bounce();
        Program.player.SendMessage("ChoixPerso2", null);
        // The choice is made while the bonus colour shows. "Saut" after 80 frames and "Skin2"
        // after 90 put the colour's end between 1.6 and 1.8 s at 0.02 per frame.
        Frames(80);
        Assert.Equal("Saut", Skin);
        Frames(10);
        Assert.Equal("Skin2", Skin);
    }

    [Fact]
    public void RocketPushesCountsDownAndEnds()
    {
        Spawn("PlateformeBonusFusee");
        // The rocket is expected to give 15 even though its prefab speed is 12.
        Assert.Equal(15, Bounce());
        Assert.Equal(("Fusee", true, "2"), (Skin, Get("TimerFusee").activeSelf, Get("DureeFusee").GetComponent<UnityEngine.UI.Text>().text));
        Frames(60);
        Assert.Equal("1", Get("DureeFusee").GetComponent<UnityEngine.UI.Text>().text);
        Assert.True(Vy > 150);
        Frames(45);
        var vy = Vy;
        Engine.Frame();
        Assert.True(Vy < vy);
        Assert.Equal(("Fusee", false), (Skin, Get("TimerFusee").activeSelf));
        Frames(30);
        Assert.Equal("Skin1", Skin);
        // The same boost at twice the frame rate, 136 frames of 0.02 s after the bounce.
        var boosted = Vy;
        Program.BuildScene();
        Engine.Begin();
        Spawn("PlateformeBonusFusee");
        Time.deltaTime = 0.01f;
        Bounce();
        Frames(272);
        // 272 frames of 0.01 s cover the same 2.72 s. The tolerance of 5 allows for integrating in
        // smaller steps.
        Assert.InRange(Vy, boosted - 5, boosted + 5);
    }

    [Fact]
    public void ScoreIsTheHighestHeightReached()
    {
        Bounce();
        Frames(30);
        // Thirty frames after the bounce the player is still rising, so the score equals the
        // height; sixty frames later it is falling and the score stays above it.
        Assert.Equal(Position.y, Perso.Score);
        Frames(60);
        Assert.True(Perso.Score > Position.y + 1);
        Assert.Equal(Mathf.Round(Perso.Score).ToString(), Get("Score").GetComponent<UnityEngine.UI.Text>().text);
    }

    [Fact]
    public void LevelGoalsSwitchAt500And1300()
    {
        Spawn("PlateformeBonusFusee");
        Until(() => Perso.Score >= 500);
        // One more frame lets the goal screens follow the new score.
        Engine.Frame();
        Assert.Equal((false, true, false), (Get("Objectif1").activeSelf, Get("Objectif2").activeSelf, Get("Victoire").activeSelf));
        Until(() => Perso.Score >= 1300);
        Engine.Frame();
        Assert.True(Get("Victoire").activeSelf);
    }

    [Fact]
    public void KillZoneEndsTheGameAndTheCameraStays()
    {
        Input.held.Add(KeyCode.RightArrow);
        // Thirty frames at 0.15 reach x 4.5. That is past 1.75, half the platform's 2.5 plus half
        // the player's 1, so nothing stops the fall.
        Frames(30);
        Input.held.Clear();
        // The stub's == makes a destroyed player compare equal to null.
        Until(() => Program.player == null);
        Assert.True(Program.player == null);
        Assert.True(Get("Defaite").activeSelf);
        var y = CameraY;
        Frames(5);
        Assert.Equal(y, CameraY);
    }

    [Fact]
    public void CameraFollowsOnlyUpwards()
    {
        Bounce();
        Frames(30);
        Assert.Equal(Position.y, CameraY);
        Frames(60);
        Assert.True(CameraY > Position.y + 1);
    }

    [Fact]
    public void StartProgramPlaysTheCommandsAndSkipsBadLines()
    {
        var output = new StringWriter();
        System.Console.SetOut(output);
        System.Console.SetIn(new StringReader("skin 2\nplay\nright 10\nskin 9\njump\n"));
        Program.Main();
        var lines = output.ToString().Split('\n', System.StringSplitOptions.RemoveEmptyEntries);
        Assert.StartsWith("MENU x=0.00 y=0.00 vy=0.00 score= rocket=- skin=Skin1 screens=Objectif1", lines[0]);
        Assert.StartsWith("LEVEL01 x=1.50", lines[3]);
        Assert.Contains("skin=Skin2 screens=Objectif1 next=", lines[3]);
        Assert.Equal(2, lines.Count(l => l.StartsWith("unknown")));
        // The last line is printed once input runs out.
        Assert.StartsWith("CREDITS", lines[^1]);
    }
}
