/*
 * Drives the game with the Android flag set and checks Google Play sign-in, ad banners and
 * interstitials, and achievement unlocks through the fake platform held in Social.Active, then
 * boots on desktop for contrast. Results come from Player.trace lines starting "ad:" and "gplay:"
 * and from the platform's signedIn and unlocked members. Trace counts add up over a whole test, so
 * each expected count includes every earlier matching line.
 */
using GooglePlayGames;
using UnityEngine;
using Xunit;

public class AndroidTests : LevelTest
{
    /// <summary>
    /// Play without arguments reads this property, a cast of Social.Active to the fake platform;
    /// Play with arguments still calls the inherited LevelTest.Play.
    /// </summary>
    static PlayGamesPlatform Play { get { return (PlayGamesPlatform)Social.Active; } }
    /// <summary>
    /// Counts only trace lines that equal the text in full, not lines that start with it.
    /// </summary>
    static int Count(string line) { return Player.trace.FindAll(l => l == line).Count; }

    [Fact]
    public void GooglePlayLogsInAndShowsItsScreens()
    {
        // The prefs file starts empty, so the first Android start signs in and stores LoggedIn 1.
        Boot(prefsFile, true);
        Assert.True(Play.signedIn);
        Assert.Equal(1, PlayerPrefs.GetInt("LoggedIn"));
        Assert.True(GameObject.Find("GooglePlay") != null);
        Click("Menu", "openAchievements");
        Click("Menu", "openLeaderboards");
        // The text after the last colon lists unlocked achievement ids; nothing is unlocked yet,
        // so it is empty.
        Assert.Contains("gplay: achievements screen: ", Player.trace);
        Assert.Contains("gplay: leaderboard screen", Player.trace);
    }

    [Fact]
    public void LoginAtStartOnlyWhenTheLastOneSucceeded()
    {
        try
        {
            // A refused sign-in at start stores LoggedIn 0, and Save writes it so the next Boot
            // reads it back.
            PlayGamesPlatform.refuseSignIn = true;
            Boot(prefsFile, true);
            Assert.Equal(0, PlayerPrefs.GetInt("LoggedIn"));
            PlayerPrefs.Save();
            PlayGamesPlatform.refuseSignIn = false;
            // With LoggedIn 0 the start does not try again, even though sign-in would now work;
            // only the menu's logIn does, and its success is saved for the next start.
            Boot(prefsFile, true);
            Assert.False(Play.signedIn);
            Click("Menu", "logIn");
            Assert.True(Play.signedIn);
            PlayerPrefs.Save();
            Boot(prefsFile, true);
            Assert.True(Play.signedIn);
        }
        finally { PlayGamesPlatform.refuseSignIn = false; }
    }

    [Fact]
    public void BannersFollowTheScreens()
    {
        Play(1, true);
        // Opening the level hides the top banner that the menu showed.
        Assert.Equal(new[] { "ad: Top banner shown", "ad: Top banner hidden" }, Player.trace.FindAll(l => l.StartsWith("ad: Top")));
        Assert.True(Get<Transform>("UI/TouchControls").gameObject.activeSelf);
        // Pause and the failure screen each show the bottom banner, and Play and Restart each hide
        // it.
        Click("UI", "Pause");
        Assert.Equal(1, Count("ad: Bottom banner shown"));
        Click("UI", "Play");
        Assert.Equal(1, Count("ad: Bottom banner hidden"));
        Ui.MissionFailed("test");
        Assert.Equal(2, Count("ad: Bottom banner shown"));
        Click("UI", "Restart");
        Assert.Equal(2, Count("ad: Bottom banner hidden"));
        Click("UI", "gotoMenu");
        // One frame lets the menu scene load before clicking in it.
        Player.Frame();
        Click("Menu", "gotoChapters");
        Click("Menu", "gotoTitle");
        Click("Menu", "gotoHelp");
        // Help and Info hide the top banner and the title shows it again. Moving between the title
        // and chapters while the banner is up adds no lines.
        Assert.Equal(2, Count("ad: Top banner hidden"));
        Click("Menu", "gotoTitle");
        Click("Menu", "gotoInfo");
        Assert.Equal(3, Count("ad: Top banner shown"));
        Assert.Equal(3, Count("ad: Top banner hidden"));
    }

    [Fact]
    public void EveryFifthInterstitialRequestShowsOne()
    {
        Boot(null, true);
        Ads ads = Get<Ads>("Global");
        // Integer division i / 5 gives 0 for requests 1 to 4, 1 for 5 to 9 and 2 at 10, so only
        // the fifth and tenth requests show an ad.
        for (int i = 1; i <= 10; i++)
        {
            ads.showAd("interstitial");
            Assert.Equal(i / 5, Count("ad: interstitial shown"));
        }
    }

    [Fact]
    public void EventsUnlockTheirAchievements()
    {
        // timesStarted 98 reaches 99 at this start and 100 at the level 2 start, which unlocks
        // "100".
        SavedPrefs("bay city1\t1", "timesStarted\t98");
        Play(1, true);
        Transform crate = Get<Transform>("Scripts/Cargo/Target");
        // Landing on the pad and then hovering the magnet 1.35 above the crate attaches it.
        Place(12, 0.7f);
        Player.Frames(5);
        Place(crate.position.x, crate.position.y + 1.35f);
        Player.Frames(2);
        Click("UI", "NextLevel");
        Player.Frames(3);
        Assert.Equal(new[] { "attached", "100" }, Play.unlocked);
        // In level 2, x 21 is water and x 40 is the crusher. Each event unlocks its id, and the
        // ids are listed in the order the events happened.
        Place(21, 1);
        Player.Frames(20);
        Click("UI", "Restart");
        Player.Frames(3);
        Place(7.5f, 7, 8, 0);
        Player.Frames(10);
        Click("UI", "Restart");
        Player.Frames(3);
        Place(40, 1);
        Player.Frame();
        Assert.Equal(new[] { "attached", "100", "splash", "balloons", "kubified" }, Play.unlocked);
        Click("UI", "gotoMenu");
        Player.Frame();
        Click("Menu", "openAchievements");
        Assert.Contains("gplay: achievements screen: attached, 100, splash, balloons, kubified", Player.trace);
    }

    [Fact]
    public void BayCityAchievementsOpenAtTwentyThirtyAndForty()
    {
        Boot(null, true);
        GlobalVars vars = Get<GlobalVars>("Global");
        // Ten levels make the chapter worth 40; the test expects bronze at 20, silver at 30 and
        // gold at 40.
        vars.levelAmounts[0].amount = 10;
        vars.curChapter = "bay city";
        for (int level = 1; level <= 4; level++) vars.saveScore("bay city" + level, 4);
        // 4 × 4 + 3 = 19 unlocks nothing; raising level 5 to 4 makes 20, which gives bronze.
        vars.saveScore("bay city5", 3);
        Assert.Empty(Play.unlocked);
        vars.saveScore("bay city5", 4);
        Assert.Equal(new[] { "bcbronze" }, Play.unlocked);
        for (int level = 6; level <= 7; level++) vars.saveScore("bay city" + level, 4);
        // 7 × 4 + 2 = 30 reaches silver. Raising level 8 to 4 and adding levels 9 and 10 at 4
        // reaches 40 for gold.
        vars.saveScore("bay city8", 2);
        Assert.Equal(new[] { "bcbronze", "bcsilver" }, Play.unlocked);
        vars.saveScore("bay city8", 4);
        vars.saveScore("bay city9", 4);
        vars.saveScore("bay city10", 4);
        Assert.Equal(new[] { "bcbronze", "bcsilver", "bcgold" }, Play.unlocked);
    }

    [Fact]
    public void DesktopHasNoAdsGooglePlayOrTouchControls()
    {
        // timesStarted 99 would reach 100 at this start, yet the desktop start reports nothing.
        SavedPrefs("bay city1\t1", "timesStarted\t99");
        Play(1);
        // No platform is activated on desktop, so the Social calls do nothing.
        Assert.Null(Social.Active);
        Click("UI", "Pause");
        Click("UI", "gotoMenu");
        Player.Frame();
        Click("Menu", "openAchievements");
        Assert.True(Get<Transform>("Menu/TitleScreen/GooglePlay").gameObject.activeSelf == false);
        Assert.DoesNotContain(Player.trace, l => l.StartsWith("ad:") || l.StartsWith("gplay:"));
        Click("Menu", "openLevel", "2");
        Player.Frames(3);
        // Level 2 opens because level 1 has a score, and touch controls stay off on desktop.
        Assert.False(Get<Transform>("UI/TouchControls").gameObject.activeSelf);
    }
}
