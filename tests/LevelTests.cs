/*
 * Helpers and tests for playing bay city levels. Play boots the game and clicks through chapters
 * and levels to open one, Place teleports the helicopter, and CompleteMission forces the
 * objectives done. The tests then step frames with Player and read positions, UI texts and mission
 * fields to check spawning, camera follow, flight controls, fuel colour and objective order.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Levels played from the menu, as the start command plays them.
public abstract class LevelTest : GameTest
{
    /// <summary>
    /// Looked up by tag on every use, so it follows the new helicopter after a restart or a level
    /// change.
    /// </summary>
    protected static GameObject Heli { get { return GameObject.FindWithTag("Player"); } }
    protected static Mission Mission { get { return Get<Mission>("Scripts"); } }
    protected static UI Ui { get { return Get<UI>("UI"); } }
    protected static string FailText { get { return Get<Text>("UI/MissionFailed/BGPanel/FailText").text; } }

    // Level 2 opens once level 1 has a score.
    protected void Play(int level, bool android = false)
    {
        // SavedPrefs overwrites the file, so Play(2) discards any prefs the test wrote before.
        // Other levels write nothing and rely on the test's own prefs.
        if (level == 2) SavedPrefs("bay city1\t1");
        Boot(prefsFile, android);
        Click("Menu", "gotoChapters");
        Click("Menu", "gotoLevels", "bay city");
        Click("Menu", "openLevel", "" + level);
        // Tests read the spawned helicopter and level objects right after these frames.
        Player.Frames(3);
    }

    // Puts the helicopter at a place with a velocity; at y 0.72 it stands on the ground.
    protected static void Place(float x, float y, float vx = 0, float vy = 0)
    {
        Heli.transform.position = new Vector3(x, y, 0);
        // Velocity is set as well, zero by default, so motion from before the jump does not carry
        // over.
        Heli.GetComponent<Rigidbody2D>().velocity = new Vector2(vx, vy);
    }

    // Completes the objectives in turn, as their own conditions would.
    protected static void CompleteMission()
    {
        // Marking the current objective done and stepping one frame lets the mission move on by
        // itself; a mission that never completes would keep this loop running.
        while (!Mission.missionComplete)
        {
            Mission.objectives[Mission.currentObjective].isCompleted = true;
            Player.Frame();
        }
    }
}

public class LevelTests : LevelTest
{
    [Fact]
    public void LevelStartSpawnsTheHelicopterAndStartsTheMission()
    {
        Play(1);
        Assert.NotNull(GameObject.Find("bay city1"));
        Assert.Equal(0, Heli.transform.position.x);
        // The range brackets the 0.72 height at which the helicopter stands on the ground.
        Assert.InRange(Heli.transform.position.y, 0.69f, 0.76f);
        // A full tank of 3000 and repair at 100 are the start values that later tests subtract
        // from.
        Assert.Equal(3000, Get<Slider>("UI/InGame/FuelBar").value);
        Assert.Equal(100, Get<Slider>("UI/InGame/RepairBar").value);
        Assert.Equal("land on the pad", Get<Text>("UI/SubtitlePanel/Text").text);
        Assert.True(Get<Transform>("UI/InGame/ObjectiveArrow").gameObject.activeSelf);
        // The prefs file starts empty, so this first start counts as 1.
        Assert.Equal(1, PlayerPrefs.GetInt("timesStarted"));
        Place(25, 8);
        Player.Frame();
        Assert.Equal(25, Get<Transform>("MainCamera").position.x, 2);
        Place(35, 8);
        Player.Frame();
        // Past x 35 the camera stops at 40 − 5 × 1920/1080 ≈ 31.11, that is, a right limit of 40
        // minus a half-width of 5 times the aspect ratio.
        Assert.Equal(40 - 5 * 1920f / 1080, Get<Transform>("MainCamera").position.x, 2);
    }

    [Fact]
    public void ArrowKeysAndTouchButtonsFlyTheHelicopter()
    {
        Play(1);
        Rotor rotor = Heli.GetComponent<Rotor>();
        Rigidbody2D body = Heli.GetComponent<Rigidbody2D>();
        Image fill = Get<Image>("UI/InGame/FuelBar/Fill Area/FuelFill");
        Assert.Equal(new Color(0, 1, 0, 1), fill.color);
        Player.Hold(new[] { KeyCode.UpArrow }, 60);
        Assert.True(Heli.transform.position.y > 1.5f);
        Assert.True(Heli.GetComponent<Fuel>().fuel < 3000);
        Assert.NotEqual(0, Get<Transform>("UI/TouchControls/PropellerButton").localEulerAngles.z);
        Player.Hold(new[] { KeyCode.UpArrow, KeyCode.RightArrow }, 10);
        // The right arrow turns clockwise, so the angular velocity and the signed z angle both go
        // negative.
        Assert.True(body.angularVelocity < 0 && Heli.transform.eulerAngles.z < 0);
        float turning = body.angularVelocity;
        Player.Frames(10);
        // turning is negative, so staying above half of it means that, ten frames after the keys
        // are released, the spin has dropped below half its magnitude or reversed.
        Assert.True(body.angularVelocity > turning / 2);
        // The touch rotate button with -1 turns the other way, which gives a positive angular
        // velocity.
        Click("UI", "RotateBegin", "-1");
        Player.Frames(20);
        Click("UI", "RotateEnd", "-1");
        Assert.True(body.angularVelocity > 0);
        Player.Frames(30);
        Click("UI", "ThrottleBegin");
        Player.Frames(20);
        Assert.True(rotor.rotorSpeed > 20);
        Click("UI", "ThrottleEnd");
        Place(20, 5);
        Player.Frames(20);
        // At x 20 the helicopter is expected to face the other way, shown by a negative x scale.
        Assert.Equal(-1, Heli.transform.localScale.x);
        Heli.GetComponent<Fuel>().fuel = 600;
        Player.Frame();
        // 600 is 20% of the 3000 tank, and at that level the fill is expected at red 1 and green
        // 0.4.
        Assert.Equal(1, fill.color.r);
        Assert.Equal(0.4f, fill.color.g, 3);
    }

    [Fact]
    public void ObjectivesCompleteInOrderOnTheirOwnConditions()
    {
        Play(1);
        Transform crate = Get<Transform>("Scripts/Cargo/Target");
        // x -7 is away from the pad, so objective 0 stays current.
        Place(-7, 0.72f);
        Player.Frames(5);
        Assert.Equal(0, Mission.currentObjective);
        // x 12 is the landing pad, and five still frames there complete the landing.
        Place(12, 0.72f);
        Player.Frames(5);
        Assert.Equal(1, Mission.currentObjective);
        Assert.Equal("pick up the crate with the magnet", Get<Text>("UI/SubtitlePanel/Text").text);
        // 200 frames let the parachuted crate land; only then is it tagged Objective.
        Player.Frames(200);
        Assert.Equal("Objective", crate.gameObject.tag);
        // Hovering at y 1.85 over the crate lets the magnet take it.
        Place(crate.position.x, 1.85f);
        Player.Frames(3);
        Assert.Equal("magnet", crate.parent.gameObject.tag);
        Assert.Equal(2, Mission.currentObjective);
        Assert.Equal("DropZone", GameObject.Find("DropZone").tag);
        // Carrying the crate to x 25 releases it in the drop zone, which ends the mission and
        // disables the controls.
        Place(25, 3.9f);
        Player.Frames(30);
        Assert.Equal("Untagged", crate.gameObject.tag);
        Assert.True(Mission.missionComplete);
        Assert.False(Heli.GetComponent<Controls>().isEnabled);
    }

    [Fact]
    public void PassengersAreShownAndHidden()
    {
        Play(2);
        SpriteRenderer waiting = Get<SpriteRenderer>("Scripts/Passengers/Target"), arrived = Get<SpriteRenderer>("Scripts/Destination/Target");
        Player.Frame();
        Assert.True(waiting.enabled);
        Assert.False(arrived.enabled);
        // The waiting sprite hides on pickup at x -10, and the arrival sprite shows at x 30, which
        // completes level 2.
        Place(-10, 0.72f);
        Player.Frames(5);
        Assert.False(waiting.enabled);
        Assert.Equal(1, Mission.currentObjective);
        Place(30, 0.72f);
        Player.Frames(5);
        Assert.True(arrived.enabled);
        Assert.True(Mission.missionComplete);
    }
}
