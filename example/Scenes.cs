// The scenes that the engine would load from its scene files, built in code with the objects,
// names, tags and values that the scripts look up. Art is blank placeholder sprites.
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public static class Scenes
{
    public static void Register()
    {
        Player.scenes["InitScene"] = InitScene;
        Player.scenes["MenuScene"] = MenuScene;
    }

    static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, string tag = "Untagged")
    {
        GameObject g = new GameObject(name);
        if (parent != null) g.transform.parent = parent.transform;
        g.transform.position = new Vector3(x, y, 0);
        g.tag = tag;
        return g;
    }

    // A UI panel that slides by its animator.
    static GameObject Panel(string name, GameObject parent)
    {
        GameObject g = Make(name, parent);
        g.AddComponent<Animator>();
        return g;
    }

    // Global lives across loads: chapter data, Google Play, ads and sound settings.
    static void InitScene()
    {
        GameObject global = Make("Global");
        GlobalVars vars = global.AddComponent<GlobalVars>();
        vars.levelAmounts = new[] { new GlobalVars.LevelAmount { name = "bay city", amount = 2 } };
        vars.targetTimes = new[] {
            new GlobalVars.TargetTime { name = "bay city1", target = 60 },
            new GlobalVars.TargetTime { name = "bay city2", target = 45 } };
        global.AddComponent<GPlay>();
        global.AddComponent<Ads>();
        global.AddComponent<AudioSettings>().mainMixer = new AudioMixer("MusicVol", "SFXVol");
        foreach (string music in new[] { "menu music", "completed music", "failed music" }) global.AddComponent<AudioSource>().sound = music;
    }

    static void MenuScene()
    {
        GameObject menu = Make("Menu");
        MenuUI ui = menu.AddComponent<MenuUI>();
        ui.soundOn = new Sprite("soundOn");
        ui.soundOff = new Sprite("soundOff");
        ui.musicOn = new Sprite("musicOn");
        ui.musicOff = new Sprite("musicOff");
        GameObject title = Panel("TitleScreen", menu);
        Make("SoundButton", title).AddComponent<Image>();
        Make("MusicButton", title).AddComponent<Image>();
        Make("GooglePlay", title);
        GameObject chapter = Make("bay city", Panel("ChapterScreen", menu), tag: "Chapter");
        Make("ScoreText", chapter).AddComponent<Text>();
        GameObject levels = Panel("LevelScreen", menu);
        for (int i = 1; i <= 10; i++)
        {
            GameObject button = Make("" + i, levels);
            Make("Lock", button);
            GameObject stars = Make("Stars", button);
            for (int j = 1; j <= 4; j++) Make("Star", Make("Star" + j + "BGImg", stars));
        }
        Panel("HelpScreen", menu);
        Panel("InfoScreen", menu);
    }
}
