/*
 * Plays bay city levels to their end. It covers completed missions with their score text, bonuses,
 * stars and saved best; failures by crash, empty tank or leaving the level bounds; the pause menu
 * with restart and next level; and the landing check. Results are read from UI texts, the Animator
 * states of star objects, PlayerPrefs and Player.trace after stepping the needed frames.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EndOfMissionTests : LevelTest
{
    static string Bonus(int i) { return Get<Text>("UI/MissionComplete/BGPanel/Bonus" + i).text; }
    /// <summary>
    /// Gives null when the star's animator has no state yet, as Star(4) does when the fourth star
    /// never slides in.
    /// </summary>
    static string Star(int i) { return State("UI/MissionComplete/BGPanel/Star" + i + "BG/Star" + i); }

    [Fact]
    public void MissionCompleteShowsTheResultAndUnlocksTheNextLevel()
    {
        Play(1);
        // 120 frames let the result panel fill in before it is read.
        CompleteMission();
        Player.Frames(120);
        Assert.StartsWith("time: ", Get<Text>("UI/MissionComplete/BGPanel/ScoreText").text);
        // CompleteMission does not fly the helicopter, so fuel stays at 100 % and damage at 0 %.
        Assert.EndsWith(" s\nfuel: 100 %\ndamage: 0 %\n", Get<Text>("UI/MissionComplete/BGPanel/ScoreText").text);
        Assert.Equal(new[] { "going fast +1", "green flying +1", "not a scratch +1" }, new[] { Bonus(1), Bonus(2), Bonus(3) });
        // Three bonuses on top of the first star make four, which is also the saved best.
        Assert.Equal("starSlideIn", Star(4));
        Assert.Equal("starSlideIn", State("UI/MissionComplete/BGPanel/hiScoreHolder/Text"));
        Assert.Equal(4, PlayerPrefs.GetInt("bay city1"));
        Assert.Contains("audio: Global completed music Play", Player.trace);
        Click("UI", "gotoMenu");
        Player.Frame();
        Assert.Equal("Level", Get<GlobalVars>("Global").menuState);
        Assert.False(Get<Transform>("Menu/LevelScreen/2/Lock").gameObject.activeSelf);
    }

    [Fact]
    public void BonusesNeedTimeUnderTargetAndMoreThanHalfFuelAndNinetyPercentHealth()
    {
        Play(1);
        // A time of 60 misses the going-fast bonus while 59.9 earns it, so the target lies between
        // the two. Full fuel and health earn the other two bonuses, for a score of 3.
        Ui.MissionCompleted(60);
        Player.Frames(60);
        Assert.Equal(new[] { "green flying +1", "not a scratch +1" }, new[] { Bonus(1), Bonus(2) });
        Assert.Equal("starSlideIn", Star(3));
        Assert.Null(Star(4));
        Assert.Equal(3, PlayerPrefs.GetInt("bay city1"));
        Click("UI", "Restart");
        Player.Frames(3);
        // Using 1500 of 3000 leaves exactly half, and 10 damage leaves health at 90. Neither bonus
        // is given at those values, so only going fast counts and the score is 2.
        Heli.GetComponent<Fuel>().consumeFuel(1500);
        Heli.GetComponent<Damage>().ApplyDamage(10);
        Player.Frame();
        Ui.MissionCompleted(59.9f);
        Player.Frames(60);
        Assert.Equal("going fast +1", Bonus(1));
        Assert.Equal("starSlideIn", Star(2));
        // A score of 2 is below the saved 3, so star 3 and the high-score text slide out and the
        // saved best stays at 3.
        Assert.Equal("starSlideOut", Star(3));
        Assert.Equal("starSlideOut", State("UI/MissionComplete/BGPanel/hiScoreHolder/Text"));
        Assert.Equal(3, PlayerPrefs.GetInt("bay city1"));
    }

    [Fact]
    public void MissionFailsOnCrashEmptyTankOrLeavingTheBounds()
    {
        Play(1);
        // Falling from y 12 at speed 12 destroys the helicopter, and the fail text appears only
        // after a further 100 frames.
        Place(0, 12, 0, -12);
        Player.Frames(60);
        Assert.True(Heli.GetComponent<Damage>().destroyed);
        Assert.Equal("", FailText);
        Player.Frames(100);
        Assert.Equal("you crashed!", FailText);
        Assert.Contains("audio: Global failed music Play", Player.trace);
        Play(1);
        // Emptying the tank disables the controls at once, while the fail text waits between 195
        // and 205 frames.
        Heli.GetComponent<Fuel>().consumeFuel(3000);
        Assert.False(Heli.GetComponent<Controls>().enabled);
        Player.Frames(195);
        Assert.Equal("", FailText);
        Player.Frames(10);
        Assert.Equal("out of fuel!", FailText);
        Play(1);
        Place(-22.5f, 5);
        Player.Frame();
        Assert.Equal("where did you go?", FailText);
    }

    [Fact]
    public void OutOfBoundsNeedsTwoUnitsPastLeftRightOrBottom()
    {
        Play(1);
        // None of these four places fails: x -21.9, x 41.9, y 40 and y -6.9. Then y -7.2 fails, so
        // the bottom limit lies between -7.2 and -6.9.
        foreach (Vector2 p in new[] { new Vector2(-21.9f, 5), new Vector2(41.9f, 5), new Vector2(0, 40), new Vector2(0, -6.9f) })
        {
            Place(p.x, p.y);
            Player.Frame();
        }
        Assert.Equal("", FailText);
        Place(0, -7.2f);
        Player.Frame();
        Assert.Equal("where did you go?", FailText);
    }

    [Fact]
    public void FuelCountdownRunsFourSecondsAndARefillStopsIt()
    {
        Play(1);
        Fuel fuel = Heli.GetComponent<Fuel>();
        fuel.consumeFuel(3000);
        Player.Frames(150);
        // Negative consumption adds fuel. A refill of 10 re-enables the controls, and emptying the
        // tank again restarts the full countdown instead of resuming the old one.
        fuel.consumeFuel(-10);
        Assert.True(Heli.GetComponent<Controls>().enabled);
        fuel.consumeFuel(10);
        Player.Frames(195);
        Assert.Equal("", FailText);
        Player.Frames(10);
        Assert.Equal("out of fuel!", FailText);
    }

    [Fact]
    public void PauseResumeRestartNextLevelAndMenu()
    {
        Play(1);
        Place(0, 5);
        Player.Hold(new[] { KeyCode.Escape }, 1);
        // Pausing sets timeScale to 0, so the helicopter placed at y 5 stays still for ten frames.
        Assert.Equal(0, Time.timeScale);
        Assert.Equal("pauseSlideIn", State("UI/Paused"));
        float y = Heli.transform.position.y;
        Player.Frames(10);
        Assert.Equal(y, Heli.transform.position.y);
        Click("UI", "switchSFX");
        Click("UI", "switchMusic");
        Assert.Equal("soundOff", Get<Image>("UI/Paused/BGPanel/SFX").sprite.name);
        Assert.Equal("musicOff", Get<Image>("UI/Paused/BGPanel/Music").sprite.name);
        Assert.Equal(0, PlayerPrefs.GetInt("Music"));
        Click("UI", "Play");
        Assert.Equal(1, Time.timeScale);
        Assert.True(Heli.GetComponent<Controls>().isEnabled);
        GameObject first = Heli;
        Click("UI", "Restart");
        Player.Frames(3);
        // Restart destroys the old helicopter, which Unity's == reports as null, and the restart
        // counts as another start.
        Assert.True(first == null);
        Assert.Equal(2, PlayerPrefs.GetInt("timesStarted"));
        Click("UI", "NextLevel");
        Player.Frames(3);
        Assert.Equal(2, Get<GlobalVars>("Global").curLevel);
        Assert.NotNull(GameObject.Find("bay city2"));
        Assert.Null(GameObject.Find("bay city1"));
        // Next level after the chapter's last level returns to the menu on the Chapter screen.
        Click("UI", "NextLevel");
        Player.Frame();
        Assert.Equal("MenuScene", Application.loadedLevelName);
        Assert.Equal("Chapter", Get<GlobalVars>("Global").menuState);
        Click("Menu", "gotoLevels", "bay city");
        Click("Menu", "openLevel", "1");
        Player.Frames(3);
        // Leaving a level for the menu opens the Level screen.
        Click("UI", "gotoMenu");
        Player.Frame();
        Assert.Equal("MenuScene", Application.loadedLevelName);
        Assert.Equal("TitleSlideInRight", State("Menu/LevelScreen"));
    }

    [Fact]
    public void MissionEndsPastItsLastObjective()
    {
        Play(2);
        CompleteMission();
        // Level 2 has two objectives, so the index rests at 2, past the last one. The extra frames
        // let Dispose catch any error logged after the end.
        Assert.Equal(2, Mission.currentObjective);
        Assert.False(Heli.GetComponent<Controls>().isEnabled);
        Player.Frames(5);
    }

    [Fact]
    public void LandingNeedsTwoStillFramesOnThePad()
    {
        Play(1);
        Place(12, 0.7f);
        // One frame at rest on the pad is not enough; the second frame completes the landing.
        Player.Frame();
        Assert.Equal(0, Mission.currentObjective);
        Player.Frame();
        Assert.Equal(1, Mission.currentObjective);
    }
}
