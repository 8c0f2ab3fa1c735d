/*
 * Boots into the menu and checks its screens: the scene order and the persistent Global object,
 * menu states with their slide animations and Escape going back, chapter scores, level locks and
 * stars, sound switches kept in prefs, and the website link. Clicks call menu methods by name, and
 * results are read from GlobalVars.menuState, Animator states, UI objects and Player.trace.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void BootKeepsGlobalAndOpensTheTitleScreen()
    {
        Boot();
        GameObject global = GameObject.Find("Global");
        // InitScene loads first and hands over to MenuScene, and each scene line appears exactly
        // once.
        Assert.Equal(new[] { "scene: InitScene", "scene: MenuScene" }, Player.trace.FindAll(l => l.StartsWith("scene")));
        Assert.Equal("MenuScene", Application.loadedLevelName);
        Assert.Equal("TitleSlideInLeft", State("Menu/TitleScreen"));
        // Reloading MenuScene must keep the same Global object, which Assert.Same checks by
        // reference, and leave its menu state at Title.
        Application.LoadLevel("MenuScene");
        Player.Frames(2);
        Assert.Same(global, GameObject.Find("Global"));
        Assert.Equal("Title", global.GetComponent<GlobalVars>().menuState);
    }

    [Fact]
    public void ScreensSlideAndEscapeGoesBack()
    {
        Boot(prefsFile);
        GlobalVars vars = Get<GlobalVars>("Global");
        Click("Menu", "gotoChapters");
        Assert.Equal("Chapter", vars.menuState);
        Assert.Equal("TitleSlideInRight", State("Menu/ChapterScreen"));
        Click("Menu", "gotoLevels", "bay city");
        Assert.Equal("Level", vars.menuState);
        Assert.Equal("TitleSlideInRight", State("Menu/LevelScreen"));
        // Escape goes back one screen at a time, from Level to Chapter and then from Chapter to
        // Title, each with a slide-out animation.
        Player.Hold(new[] { KeyCode.Escape }, 1);
        Assert.Equal("Chapter", vars.menuState);
        Assert.Equal("TitleSlideOutRight", State("Menu/LevelScreen"));
        Player.Hold(new[] { KeyCode.Escape }, 1);
        Assert.Equal("Title", vars.menuState);
        Click("Menu", "gotoHelp");
        Assert.Equal("Help", vars.menuState);
        Assert.Equal("TitleSlideInUp", State("Menu/HelpScreen"));
        Player.Hold(new[] { KeyCode.Escape }, 1);
        // Help leaves by sliding up and Info by sliding down, so each screen has its own
        // direction.
        Assert.Equal("TitleSlideOutUp", State("Menu/HelpScreen"));
        Click("Menu", "gotoInfo");
        Assert.Equal("Info", vars.menuState);
        Click("Menu", "gotoTitle");
        Assert.Equal("Title", vars.menuState);
        Assert.Equal("TitleSlideOutDown", State("Menu/InfoScreen"));
        // After the file is deleted, pressing Escape at the title is expected to write the prefs
        // file again.
        File.Delete(prefsFile);
        Player.Hold(new[] { KeyCode.Escape }, 1);
        Assert.True(File.Exists(prefsFile));
    }

    [Fact]
    public void ChapterShowsItsScoreOfFourAPoint()
    {
        SavedPrefs("bay city1\t3", "bay city2\t2");
        Boot(prefsFile);
        // bay city1 at 3 plus bay city2 at 2 gives 5, and the chapter's two levels at up to 4
        // points each give 8.
        Assert.Equal("5/8", Get<Text>("bay city/ScoreText").text);
    }

    [Fact]
    public void LevelsUnlockInTurnAndShowTheirStars()
    {
        // A score of 2 on level 1 unlocks level 2 and lights two of level 1's stars; level 2 has
        // no score yet, so it shows no stars.
        SavedPrefs("bay city1\t2");
        Boot(prefsFile);
        Click("Menu", "gotoChapters");
        Click("Menu", "gotoLevels", "bay city");
        Assert.False(Get<Transform>("Menu/LevelScreen/1/Lock").gameObject.activeSelf);
        Assert.False(Get<Transform>("Menu/LevelScreen/2/Lock").gameObject.activeSelf);
        // Level 3 is expected to be hidden, not just locked.
        Assert.False(Get<Transform>("Menu/LevelScreen/3").gameObject.activeSelf);
        Assert.True(Get<Transform>("Menu/LevelScreen/1/Stars/Star2BGImg/Star").gameObject.activeSelf);
        Assert.False(Get<Transform>("Menu/LevelScreen/1/Stars/Star3BGImg/Star").gameObject.activeSelf);
        Assert.False(Get<Transform>("Menu/LevelScreen/2/Stars/Star1BGImg/Star").gameObject.activeSelf);
        GlobalVars vars = Get<GlobalVars>("Global");
        Click("Menu", "openLevel", "2");
        Assert.Equal(2, vars.curLevel);
        Assert.Equal("GameScene", Application.loadedLevelName);
    }

    [Fact]
    public void LockedLevelDoesNotOpen()
    {
        Boot();
        Click("Menu", "gotoChapters");
        Click("Menu", "gotoLevels", "bay city");
        // With no prefs, level 2 is locked, so clicking it must leave both the menu scene and the
        // Level state unchanged.
        Assert.True(Get<Transform>("Menu/LevelScreen/2/Lock").gameObject.activeSelf);
        Click("Menu", "openLevel", "2");
        Assert.Equal("MenuScene", Application.loadedLevelName);
        Assert.Equal("Level", Get<GlobalVars>("Global").menuState);
    }

    [Fact]
    public void SoundSwitchIsSavedAndMutesAgainAtTheNextStart()
    {
        Boot(prefsFile);
        Click("Menu", "switchSound");
        float db;
        // Switching sound off drops the mixer's SFXVol to -80 dB and stores SFX as 0.
        Get<AudioSettings>("Global").mainMixer.GetFloat("SFXVol", out db);
        Assert.Equal(-80, db);
        Assert.Equal(0, PlayerPrefs.GetInt("SFX"));
        Assert.Equal("soundOff", Get<Image>("Menu/TitleScreen/SoundButton").sprite.name);
        Click("Menu", "switchMusic");
        Assert.Equal("musicOff", Get<Image>("Menu/TitleScreen/MusicButton").sprite.name);
        // A second switch turns music back on, so only SFX should stay off after the reboot.
        Click("Menu", "switchMusic");
        Assert.Equal("musicOn", Get<Image>("Menu/TitleScreen/MusicButton").sprite.name);
        // Save writes the prefs file so the next Boot reads the switches back.
        PlayerPrefs.Save();
        Boot(prefsFile);
        Assert.False(Get<AudioSettings>("Global").getSFX());
        Assert.True(Get<AudioSettings>("Global").getMusic());
        Assert.Equal("soundOff", Get<Image>("Menu/TitleScreen/SoundButton").sprite.name);
    }

    [Fact]
    public void WebsiteButtonOpensTheAddress()
    {
        Boot();
        Click("Menu", "openWebsite", "https://example.org/helicopter");
        // The opened link is recorded in the trace as a url line.
        Assert.Contains("url: https://example.org/helicopter", Player.trace);
    }
}
