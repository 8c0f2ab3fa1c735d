/*
 * Drives the in-game HUD and the end-of-level flow for a helicopter level. Start looks up every
 * panel, slider, image and animator by path under this object, then disables the animators so no
 * clip plays until one is asked for. Once UpdateHelicopter has cached the player's Controls,
 * Rotor, Damage and Fuel and levelStarted is true, Update mirrors fuel and health into coloured
 * bars and spins the propeller icon, while LateUpdate places the objective arrow. Pause and Play
 * swap the HUD for the pause panel and back, toggling Time.timeScale and controls.isEnabled.
 * MissionCompleted and MissionFailed each show an end panel once, guarded by ended, and Restart
 * and NextLevel slide that panel out before loading a level through LevelSetup.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// UI class for the operating the user interface and controlling game state.
/// </summary>
public class UI : MonoBehaviour {
    // Other scripts
    private GPlay gPlay;
    private Ads ads;

    // In-game UI components
    private Animator star1;
    private Animator star2;
    private Animator star3;
    private Animator star4;
    private Text bonus1;
    private Text bonus2;
    private Text bonus3;
    private Animator bonus1anim;
    private Animator bonus2anim;
    private Animator bonus3anim;
    private Animator hiScoreanim;
    private Camera mainCamera;
    private GameObject touchControls;
    private RectTransform propeller;
    private Rotor rotor;
    private Damage damage;
    private Slider fuelSlider;
    private Fuel fuel;
    private Image fuelfill;
    private GameObject inGame;
    private GameObject pauseMenu;
    private Slider repairSlider;
    private Image repairfill;
    /// <summary>
    /// True between Pause and Play; while it is set, Update stops refreshing the bars and the
    /// propeller, and Escape resumes instead of pausing.
    /// </summary>
    private bool isPaused;

    // User interface animations and data
    private Animator ingameAnim;
    private Animator touchAnim;
    private Animator pauseMenuAnim;
    private GameObject missionCompleteMenu;
    private Animator missionCompleteAnim;
    private Text missionData;
    private GameObject subtitle;
    private Text subtitleText;
    private Animator subtitleAnim;
    /// <summary>
    /// subtitleShowing and subtitleTimer work as a pair: Update counts the timer down only while a
    /// subtitle is showing, and hides the subtitle once the timer reaches zero.
    /// </summary>
    private bool subtitleShowing;
    private float subtitleTimer;
    private GameObject missionFailMenu;
    private Animator missionFailAnim;
    private Text missionFailText;

    // Operating control variables
    private bool ended;
    /// <summary>
    /// Cached from the player helicopter by UpdateHelicopter; Pause, Play and every touch handler
    /// write to it, so they need that call to have happened first.
    /// </summary>
    private Controls controls;

    // Scene operating variables and objects
    private GameObject helicopter;
    /// <summary>
    /// Not set anywhere in this class; until it is true, Update neither refreshes the bars nor
    /// reacts to Escape.
    /// </summary>
    public bool levelStarted;
    private LevelSetup levelSetup;
    /// <summary>
    /// failed and completed record which end panel is on screen, so Restart and NextLevel know
    /// which one to slide out; only UpdateHelicopter clears them.
    /// </summary>
    private bool failed;
    private bool completed;

    // Other assets
    private AudioSettings audio;
    public Sprite soundOn;
    public Sprite soundOff;
    public Sprite musicOn;
    public Sprite musicOff;
    private Image sfxImage;
    private Image musicImage;
    private GlobalVars globalVars;

    // UI Objective arrow variables
    private RectTransform objectiveArrow;
    /// <summary>
    /// When true, LateUpdate reads arrowTarget every frame, so showArrow sets both fields together
    /// and hideArrow clears both.
    /// </summary>
    private bool arrowVisible;
    private Transform arrowTarget;
    /// <summary>
    /// Half the camera's visible height and width in world units, measured once in Start.
    /// LateUpdate uses them to test whether the target is on screen.
    /// </summary>
    private float vertExtent;
    private float horzExtent;

    /// <summary>
    /// Start is called on first frame update and initialises variables.
    /// </summary>
    private void Start () {
        // Get resolution
        mainCamera = GameObject.Find("MainCamera").GetComponent<Camera>();
        // For an orthographic camera, orthographicSize is half the visible height, so multiplying
        // it by the aspect ratio gives half the width. With size 5 on a 1920x1080 screen,
        // horzExtent is 5*1920/1080, about 8.89.
        vertExtent = mainCamera.orthographicSize;
        horzExtent = vertExtent * Screen.width / Screen.height;

        // Objective Arrow component and disable
        objectiveArrow = transform.Find("InGame/ObjectiveArrow").gameObject.GetComponent<RectTransform>();
        // The arrow starts hidden; hideArrow also nulls arrowTarget, so LateUpdate has nothing to
        // follow until showArrow is called.
        hideArrow();

        // Get other scripts
        gPlay = GameObject.Find("Global").GetComponent<GPlay>();
        ads = GameObject.Find("Global").GetComponent<Ads>();
        globalVars = GameObject.Find("Global").GetComponent<GlobalVars>();
        // LevelSetup sits on a separate Loader object; Restart and NextLevel load levels through
        // it.
        levelSetup = GameObject.Find("Loader").GetComponent<LevelSetup>();
        audio = GameObject.Find("Global").GetComponent<AudioSettings>();

        // Get GameObjects
        pauseMenu = transform.Find("Paused").gameObject;
        missionCompleteMenu = transform.Find("MissionComplete").gameObject;
        missionFailMenu = transform.Find("MissionFailed").gameObject;
        missionFailText = missionFailMenu.transform.Find("BGPanel/FailText").GetComponent<Text>();
        touchControls = transform.Find("TouchControls").gameObject;
        propeller = touchControls.transform.Find("PropellerButton").gameObject.GetComponent<RectTransform>();
        inGame = transform.Find("InGame").gameObject;
        fuelSlider = inGame.transform.Find("FuelBar").gameObject.GetComponent<Slider>();
        fuelfill = inGame.transform.Find("FuelBar/Fill Area/FuelFill").gameObject.GetComponent<Image>();
        repairSlider = inGame.transform.Find("RepairBar").gameObject.GetComponent<Slider>();
        repairfill = inGame.transform.Find("RepairBar/Fill Area/RepairFill").gameObject.GetComponent<Image>();
        sfxImage = pauseMenu.transform.Find("BGPanel/SFX").gameObject.GetComponent<Image>();
        musicImage = pauseMenu.transform.Find("BGPanel/Music").gameObject.GetComponent<Image>();

        // Every Animator under the completion panel is disabled as soon as it is found, so its
        // slide-in clip stays idle until MissionCompleted enables it through WaitAndPlay.
        missionData = missionCompleteMenu.transform.FindChild("BGPanel/ScoreText").gameObject.GetComponent<Text>();
        star1 = missionCompleteMenu.transform.FindChild("BGPanel/Star1BG/Star1").gameObject.GetComponent<Animator>();
        star1.enabled = false;
        star2 = missionCompleteMenu.transform.FindChild("BGPanel/Star2BG/Star2").gameObject.GetComponent<Animator>();
        star2.enabled = false;
        star3 = missionCompleteMenu.transform.FindChild("BGPanel/Star3BG/Star3").gameObject.GetComponent<Animator>();
        star3.enabled = false;
        star4 = missionCompleteMenu.transform.FindChild("BGPanel/Star4BG/Star4").gameObject.GetComponent<Animator>();
        star4.enabled = false;
        bonus1anim = missionCompleteMenu.transform.FindChild("BGPanel/Bonus1").gameObject.GetComponent<Animator>();
        bonus1anim.enabled = false;
        bonus2anim = missionCompleteMenu.transform.FindChild("BGPanel/Bonus2").gameObject.GetComponent<Animator>();
        bonus2anim.enabled = false;
        bonus3anim = missionCompleteMenu.transform.FindChild("BGPanel/Bonus3").gameObject.GetComponent<Animator>();
        bonus3anim.enabled = false;
        hiScoreanim = missionCompleteMenu.transform.FindChild("BGPanel/hiScoreHolder/Text").gameObject.GetComponent<Animator>();
        hiScoreanim.enabled = false;
        // These Text components sit on the same objects as bonus1anim to bonus3anim, so the label
        // written to a slot and the clip played for it belong to one element.
        bonus1 = missionCompleteMenu.transform.FindChild("BGPanel/Bonus1").gameObject.GetComponent<Text>();
        bonus2 = missionCompleteMenu.transform.FindChild("BGPanel/Bonus2").gameObject.GetComponent<Text>();
        bonus3 = missionCompleteMenu.transform.FindChild("BGPanel/Bonus3").gameObject.GetComponent<Text>();

        // On every platform other than Android the touch controls are deactivated; the Android
        // branch leaves them as the scene sets them.
        if (Application.platform == RuntimePlatform.Android) {
        }
        else {
            touchControls.SetActive(false);
        }

        // Subtitles
        subtitle = transform.Find("SubtitlePanel").gameObject;
        // The subtitle Animator is not disabled here; showSubtitles and hideSubtitles both enable
        // it before playing.
        subtitleAnim = subtitle.GetComponent<Animator>();
        subtitleText = subtitle.transform.Find("Text").gameObject.GetComponent<Text>();

        // Get Animators
        ingameAnim = inGame.GetComponent<Animator>();
        // The panel animators start disabled; every later call that plays one of them sets enabled
        // to true first.
        ingameAnim.enabled = false;
        touchAnim = touchControls.GetComponent<Animator>();
        touchAnim.enabled = false;
        pauseMenuAnim = pauseMenu.GetComponent<Animator>();
        pauseMenuAnim.enabled = false;
        missionCompleteAnim = missionCompleteMenu.GetComponent<Animator>();
        missionCompleteAnim.enabled = false;
        missionFailAnim = missionFailMenu.GetComponent<Animator>();
        missionFailAnim.enabled = false;

        // Load Audio Settings
        if (audio.getSFX() == false) {
            sfxImage.sprite = soundOff;
        }
        else {
            sfxImage.sprite = soundOn;
        }
        if (audio.getMusic() == false) {
            musicImage.sprite = musicOff;
        }
        else {
            musicImage.sprite = musicOn;
        }

        // Load in advertisement
        ads.hideAd("bottom");
        ads.showAd("interstitial");
	}

    /// <summary>
    /// Update is used for frame-dependent variable updating.
    /// </summary>
    private void Update()
    {
        // This whole block is gated on levelStarted, so Escape is also ignored before the level
        // starts.
        if (levelStarted) {
            if (isPaused == false) {   
                // Fuel slider
                fuelSlider.value = fuel.fuel;
                // The bar colour runs from green at full, through yellow at half, to red at empty,
                // and alpha is kept from the current colour. At 0.75 of max, red = 1 - (0.25*2) =
                // 0.5 and green is 1; at 0.25, red is 1 and green = 0.5.
                float percentage = fuelSlider.value / fuelSlider.maxValue;
                if (percentage > 0.5f) {
                    fuelfill.color = new Color(1.0f - (percentage - 0.5f) * 2, 1.0f, 0.0f, fuelfill.color.a);
                }
                else {
                    fuelfill.color = new Color(1.0f, (percentage) * 2, 0.0f, fuelfill.color.a);
                }
                // Repair slider
                repairSlider.value = damage.health;
                percentage = repairSlider.value / repairSlider.maxValue;
                if (percentage > 0.5f) {
                    repairfill.color = new Color(1.0f - (percentage- 0.5f) * 2, 1.0f, 0.0f, repairfill.color.a);
                }
                else {
                    repairfill.color = new Color(1.0f, (percentage) * 2, 0.0f, repairfill.color.a);
                }
                // Rotate propeller icon according to rotor
                propeller.Rotate(0.0f, 0.0f, rotor.rotorSpeed);
            }
            // Pause with Escape -key
            if (Input.GetKeyDown(KeyCode.Escape)) {
                // This check runs even while paused, so Escape also resumes. Pause refuses after
                // destruction or the level's end, in which case isPaused stays false.
                if (isPaused == true) {
                    Play();
                }
                else {
                    Pause();
                }
            }
        }

        // Subtitles
        if (subtitleShowing == true && subtitleTimer > 0) {
            subtitleTimer -= Time.deltaTime;
        }
        else if (subtitleShowing == true && subtitleTimer <= 0) {
            hideSubtitles();
        }
    }

    /// <summary>
    /// LateUpdate is used for pointer position updating.
    /// </summary>
    private void LateUpdate()
    {
        // Arrow
        if (arrowVisible == true) {
            // Clamp objective to screen coordinates
            float x = arrowTarget.position.x;
            float y = arrowTarget.position.y;
            float originalx = x;
            float originaly = y;
            // The target is clamped to the camera's visible rectangle; if clamping changes
            // nothing, the target is on screen. With the camera at x 0 and horzExtent 8.89, a
            // target at x 12 clamps to 8.89, so the off-screen branch runs.
            x = Mathf.Clamp(x, mainCamera.transform.position.x - horzExtent, mainCamera.transform.position.x + horzExtent);
            y = Mathf.Clamp(y, mainCamera.transform.position.y - vertExtent, mainCamera.transform.position.y + vertExtent);

            // Set the appearance and position of the objective arrow
            if (x == originalx && y == originaly) {
                // On screen, the arrow is drawn at the target's screen position, rotated -90
                // degrees and shrunk. The pivot lies outside the rect, which offsets the graphic
                // from the target point instead of centring it there.
                objectiveArrow.pivot = new Vector2(1.5f, 0.5f);
                objectiveArrow.localScale = new Vector2(0.8f, 0.8f);
                objectiveArrow.localEulerAngles = new Vector3(0, 0, -90);
                objectiveArrow.position = mainCamera.WorldToScreenPoint(new Vector3(x, y, 0));
            }
            else {
                // Off screen, the arrow is placed at the helicopter and turned toward the target.
                // Vector2.Angle gives an unsigned 0 to 180 degrees from +x, and cross.z, which
                // equals -direction.y, picks the sign. For direction (0,5,0), cross.z is -5, so
                // the rotation is +90; for (0,-5,0), it is -90.
                Vector3 direction = arrowTarget.position - helicopter.transform.position;
                Vector3 cross = Vector3.Cross(direction, Vector3.right);
                float arrowRotation = Vector2.Angle(direction, Vector3.right);
                if (cross.z < 0) {
                    objectiveArrow.transform.localEulerAngles = new Vector3(0, 0, arrowRotation);
                }
                else {
                    objectiveArrow.transform.localEulerAngles = new Vector3(0, 0, -arrowRotation);
                }
                // A pivot x of -2 offsets the arrow from the helicopter along its rotated x axis,
                // so it swings around the helicopter as it turns.
                objectiveArrow.pivot = new Vector2(-2f, 0.5f);
                objectiveArrow.localScale = new Vector2(0.5f, 0.5f);
                objectiveArrow.position = mainCamera.WorldToScreenPoint(helicopter.transform.position);
            }
        }
    }

    /// <summary>
    /// Pauses the game.
    /// </summary>
    public void Pause()
    {
        // Refused once the helicopter is destroyed or the level has ended, so the pause menu never
        // opens over an end panel. A timeScale of 0 also freezes WaitForSeconds coroutines until
        // Play restores it.
        if (!damage.destroyed && ended == false) {
            ads.showAd("bottom");
            hideSubtitles();
            ingameAnim.enabled = true;
            ingameAnim.Play("ingameSlideOut");
            touchAnim.enabled = true;
            touchAnim.Play("touchSlideOut");
            pauseMenuAnim.enabled = true;
            pauseMenuAnim.Play("pauseSlideIn");
            isPaused = true;
            Time.timeScale = 0;
            controls.isEnabled = false;
        }
    }

    /// <summary>
    /// Continues the game.
    /// </summary>
    public void Play()
    {
        // Skipped after the level ends. Restart and NextLevel clear ended before calling this, so
        // a pause that is still open gets undone there. It does not check isPaused, so it replays
        // the slide-in clips whenever it is called.
        if (ended == false) {
            ads.hideAd("bottom");
            ingameAnim.enabled = true;
            ingameAnim.Play("ingameSlideIn");
            touchAnim.enabled = true;
            touchAnim.Play("touchSlideIn");
            pauseMenuAnim.enabled = true;
            pauseMenuAnim.Play("pauseSlideOut");
            isPaused = false;
            Time.timeScale = 1;
            controls.isEnabled = true;
        }
    }

    /// <summary>
    /// Restarts the current level.
    /// </summary>
    public void Restart()
    {
        // Order matters here. ended is cleared before the isPaused check so that Play is not
        // blocked, and timeScale is forced to 1 afterwards for the case where Play never ran.
        ads.showAd("interstitial");
        ads.hideAd("bottom");
        arrowVisible = false;
        ended = false;
        // Only the panel that was actually shown is slid out; in either case the HUD slides back
        // in. failed and completed stay set until UpdateHelicopter clears them.
        if (failed == true) {
            hideSubtitles();
            missionFailAnim.enabled = true;
            missionFailAnim.Play("missionFailSlideOut");
            ingameAnim.enabled = true;
            ingameAnim.Play("ingameSlideIn");
            touchAnim.enabled = true;
            touchAnim.Play("touchSlideIn");
        }
        // Every star, the high-score text and all three bonus labels get a slide-out, whether or
        // not each one slid in for this result.
        if (completed == true) {
                star1.enabled = true;
                star1.Play("starSlideOut");
                star2.enabled = true;
                star2.Play("starSlideOut");
                star3.enabled = true;
                star3.Play("starSlideOut");
                star4.enabled = true;
                star4.Play("starSlideOut");

                hiScoreanim.enabled = true;        
                hiScoreanim.Play("starSlideOut");

                bonus1anim.enabled = true;
                bonus1anim.Play("EndBonusSlideOut");
                bonus2anim.enabled = true;
                bonus2anim.Play("EndBonusSlideOut");
                bonus3anim.enabled = true;
                bonus3anim.Play("EndBonusSlideOut");

                missionCompleteAnim.enabled = true;
                missionCompleteAnim.Play("missionCompleteSlideOut");
                ingameAnim.enabled = true;
                ingameAnim.Play("ingameSlideIn");
                touchAnim.enabled = true;
                touchAnim.Play("touchSlideIn");      
        }
        if (isPaused == true) {
            Play();
        }
        Time.timeScale = 1;
        // The key curChapter + curLevel is the same one MissionCompleted passes to getTargetTime
        // and saveScore.
        levelSetup.LoadLevel(globalVars.curChapter + globalVars.curLevel);
    }

    /// <summary>
    /// Loads the next level if no levels left, loads chapter menu.
    /// </summary>
    public void NextLevel()
    {
        ads.showAd("interstitial");
        ads.hideAd("bottom");
        arrowVisible = false;
        ended = false;
        // Unlike Restart, this hides the subtitles even when no fail panel was shown.
        hideSubtitles();
        if (completed == true) {
                star1.enabled = true;
                star1.Play("starSlideOut");
                star2.enabled = true;
                star2.Play("starSlideOut");
                star3.enabled = true;
                star3.Play("starSlideOut");
                star4.enabled = true;
                star4.Play("starSlideOut");

                hiScoreanim.enabled = true;
                hiScoreanim.Play("starSlideOut");

                bonus1anim.enabled = true;
                bonus1anim.Play("EndBonusSlideOut");
                bonus2anim.enabled = true;
                bonus2anim.Play("EndBonusSlideOut");
                bonus3anim.enabled = true;
                bonus3anim.Play("EndBonusSlideOut");

                missionCompleteAnim.enabled = true;
                missionCompleteAnim.Play("missionCompleteSlideOut");
                ingameAnim.enabled = true;
                ingameAnim.Play("ingameSlideIn");
                touchAnim.enabled = true;
                touchAnim.Play("touchSlideIn");
        }
        if (isPaused == true) {
            Play();
        }
        // When curLevel equals the chapter's level count, the chapter is finished and the menu
        // scene opens on its chapter view. Otherwise curLevel is incremented before the key is
        // built: with 5 levels and curLevel 3, level 4 loads, while from 5 the menu opens.
        if (globalVars.getLevelAmount(globalVars.curChapter) == globalVars.curLevel) {
            // Time.timeScale is a global setting that carries into the next scene, so it is reset
            // before loading.
            Time.timeScale = 1;
            globalVars.menuState = "Chapter";
            Application.LoadLevel("MenuScene");
        }
        else {
            globalVars.curLevel++;
            Time.timeScale = 1;
            levelSetup.LoadLevel(globalVars.curChapter + globalVars.curLevel);
        }
    }

    /// <summary>
    /// Display menu for mission completion and save data on hiscores.
    /// </summary>
    /// <param name="System.Float seconds">
    /// Seconds spent on mission, from level start to level completed.
    /// </param>
    public void MissionCompleted(float seconds)
    {
        // ended makes this run once per attempt, and it then also blocks MissionFailed, Pause and
        // Play.
        if (ended == false) {
            ads.showAd("bottom");
            audio.playMusic(1);

            // The player gets one star for finishing, and each bonus met adds one, for at most
            // four.
            int starCount = 1; // Default
            // Fuel and damage are shown as percentages of the ranges set in UpdateHelicopter,
            // rounded by F0. With a fuel max of 200 and a value of 150, fuel reads 75 %; with
            // health at 80 of 100, damage reads 20 %.
            missionData.text = "time: " + seconds.ToString("F2") + " s\nfuel: " +
                (100.0f * fuelSlider.value / fuelSlider.maxValue).ToString("F0") + " %\ndamage: " +
                (100.0f - 100.0f * repairSlider.value / repairSlider.maxValue).ToString("F0") + " %\n";

            // Bonus labels fill slots in the order earned, and starCount before each test tells
            // which slot is free. If only the fuel and health bonuses are met, fuel takes bonus1
            // and health takes bonus2. Later slots wait longer (0.5, 0.7, 0.9 s), so the labels
            // appear in sequence.
            if (seconds < globalVars.getTargetTime(globalVars.curChapter + globalVars.curLevel)) {
                bonus1.text = "going fast +1";
                StartCoroutine(WaitAndPlay(bonus1anim, "EndBonusSlideIn", 0.5f));
                starCount++;
            }
            // This bonus needs strictly more than half the fuel range left.
            if (fuelSlider.value / fuelSlider.maxValue > 0.5f) {
                if (starCount == 1) {
                    bonus1.text = "green flying +1";
                    StartCoroutine(WaitAndPlay(bonus1anim, "EndBonusSlideIn", 0.5f));
                }
                else {
                    bonus2.text = "green flying +1";
                    StartCoroutine(WaitAndPlay(bonus2anim, "EndBonusSlideIn", 0.7f));
                }
                starCount++;
            }
            // This bonus needs strictly more than 90 % of the health range left.
            if (repairSlider.value / repairSlider.maxValue > 0.9f) {
                if (starCount == 1) {
                    bonus1.text = "not a scratch +1";
                    StartCoroutine(WaitAndPlay(bonus1anim, "EndBonusSlideIn", 0.5f));
                }
                else if (starCount == 2) {
                    bonus2.text = "not a scratch +1";
                    StartCoroutine(WaitAndPlay(bonus2anim, "EndBonusSlideIn", 0.7f));
                }
                else {
                    bonus3.text = "not a scratch +1";
                    StartCoroutine(WaitAndPlay(bonus3anim, "EndBonusSlideIn", 0.9f));
                }
                starCount++;
            }

            // Show the earned number of stars
            switch (starCount) {
                // Stars slide in 0.2 s apart, starting at 0.4 s; the cases cover every value
                // starCount can reach, 1 through 4.
                case 1:
                    StartCoroutine(WaitAndPlay(star1, "starSlideIn", 0.4f));
                    break;
                case 2:
                    StartCoroutine(WaitAndPlay(star1, "starSlideIn", 0.4f));
                    StartCoroutine(WaitAndPlay(star2, "starSlideIn", 0.6f));
                    break;
                case 3:
                    StartCoroutine(WaitAndPlay(star1, "starSlideIn", 0.4f));
                    StartCoroutine(WaitAndPlay(star2, "starSlideIn", 0.6f));
                    StartCoroutine(WaitAndPlay(star3, "starSlideIn", 0.8f));
                    break;
                case 4:
                    StartCoroutine(WaitAndPlay(star1, "starSlideIn", 0.4f));
                    StartCoroutine(WaitAndPlay(star2, "starSlideIn", 0.6f));
                    StartCoroutine(WaitAndPlay(star3, "starSlideIn", 0.8f));
                    StartCoroutine(WaitAndPlay(star4, "starSlideIn", 1.0f));
                    break;
            }

            // Save the level's data into scores with starCount
            // If hiscore was beaten, display NEW HISCORE text.
            if (globalVars.saveScore(globalVars.curChapter + globalVars.curLevel, starCount) == true) {
                // The result of saveScore decides whether the high-score label slides in; it
                // appears at 1.1 s, after the last possible star at 1.0 s.
                StartCoroutine(WaitAndPlay(hiScoreanim, "starSlideIn", 1.1f));
            }
            hideSubtitles();
            ingameAnim.enabled = true;
            ingameAnim.Play("ingameSlideOut");
            touchAnim.enabled = true;
            touchAnim.Play("touchSlideOut");
            missionCompleteAnim.enabled = true;
            missionCompleteAnim.Play("missionCompleteSlideIn");
            // ended is set last; further calls to either end method are ignored until Restart or
            // NextLevel clears it.
            ended = true;
            completed = true;
        }
    }

    /// <summary>
    /// Display failure menu.
    /// </summary>
    /// <param name="System.String str">
    /// Reason of mission failure.
    /// </param>
    public void MissionFailed(string str)
    {
        // This uses the same once-only guard as MissionCompleted; str goes into the fail panel
        // unchanged, and a different music index is played than on completion.
        if (ended == false) {
            ads.showAd("bottom");
            audio.playMusic(2);
            hideSubtitles();
            missionFailText.text = str;
            ingameAnim.enabled = true;
            ingameAnim.Play("ingameSlideOut");
            touchAnim.enabled = true;
            touchAnim.Play("touchSlideOut");
            missionFailAnim.enabled = true;
            missionFailAnim.Play("missionFailSlideIn");
            ended = true;
            failed = true;
        }
    }

    /// <summary>
    /// Updates the state of the helicopter.
    /// </summary>
    public void UpdateHelicopter()
    {
        // Get relevant scripts
        failed = false;
        // This must run after the level's helicopter exists and before levelStarted is set,
        // because Update, Pause, Play and the touch handlers all use the components cached here.
        // Clearing failed and completed starts the attempt with no end panel marked.
        completed = false;
        // FindWithTag returns one active object tagged Player; all four components are read from
        // that object.
        helicopter = GameObject.FindWithTag("Player");
        controls = helicopter.GetComponent<Controls>();
        rotor = helicopter.GetComponent<Rotor>();
        damage = helicopter.GetComponent<Damage>();
        fuel = helicopter.GetComponent<Fuel>();

        // Set the values for fuel and health bars
        fuelSlider.maxValue = fuel.fuel;
        fuelSlider.minValue = 0;
        fuelSlider.value = fuel.fuel;
        repairSlider.maxValue = damage.health;
        repairSlider.minValue = 0;
        repairSlider.value = damage.health;
    }

    /// <summary>
    /// Method to handle touch-event of the UI-element to start the rotation of the rotor.
    /// </summary>
    public void ThrottleBegin()
    {
        // The touch handlers only set flags on the cached Controls; they need UpdateHelicopter to
        // have run.
        controls.rotorPressed = true;
    }

    /// <summary>
    /// Method to handle "release"-event of the UI-element to stop the accelerating rotation of the
    /// rotor.
    /// </summary>
    public void ThrottleEnd()
    {
        controls.rotorPressed = false;
    }

    /// <summary>
    /// Method to handle touch-event of the UI-element to start the rotation of the whole
    /// helicopter.
    /// </summary>
    /// <param name="System.Float dir">Indicates if the rotation should start clockwise or counter
    /// clockwise.</param>
    public void RotateBegin(float dir)
    {
        // A negative dir means counter-clockwise, and zero or positive means clockwise. RotateEnd
        // uses the same rule, so a button's press and release clear the same flag.
        if (dir < 0) {
            controls.ccwPressed = true;
        }
        else {
            controls.cwPressed = true;
        }
    }

    /// <summary>
    /// Method to handle release-event of the UI-element to stop the rotation of the whole
    /// helicopter.
    /// </summary>
    /// <param name="System.Float dir">Indicates the direction of the rotation.</param>
    public void RotateEnd(float dir)
    {
        if (dir < 0) {
            controls.ccwPressed = false;
        }
        else {
            controls.cwPressed = false;
        }
    }

    /// <summary>
    /// Loads the game menu and saves data.
    /// </summary>
    public void gotoMenu()
    {
        ads.hideAd("bottom");
        // Pending PlayerPrefs are written to disk, and timeScale is restored, since it would
        // otherwise carry 0 from the pause menu into the menu scene.
        PlayerPrefs.Save();
        Time.timeScale = 1;
        Application.LoadLevel("MenuScene");
    }

    /// <summary>
    /// Toggles the state of the background music, changes sprite accordingly.
    /// </summary>
    public void switchMusic()
    {
        // The state is toggled first and then read back, so the icon shows what the audio settings
        // report rather than an assumed flip.
        audio.switchMusic();
        if (audio.getMusic() == true) {
            musicImage.sprite = musicOn;
        }
        else {
            musicImage.sprite = musicOff;
        }
    }

    /// <summary>
    /// Toggles the state of the sound effects, changes sprite accordingly.
    /// </summary>
    public void switchSFX()
    {
        audio.switchSFX();
        // Same pattern as switchMusic, for sound effects.
        if (audio.getSFX() == true) {
            sfxImage.sprite = soundOn;
        }
        else {
            sfxImage.sprite = soundOff;
        }
    }

    /// <summary>
    /// Shows the objective arrow, which points towards a transform.
    /// </summary>
    /// <param name="UnityEngine.Transform target">
    /// Transform object to point towards.
    /// </param>
    public void showArrow(Transform target)
    {
        // Activating the object and setting arrowVisible together lets LateUpdate position the
        // arrow from the next late update on. target must not be null, since LateUpdate reads its
        // position.
        objectiveArrow.gameObject.SetActive(true);
        arrowTarget = target;
        arrowVisible = true;
        return;
    }

    /// <summary>
    /// Shows subtitles for given lifetime.
    /// </summary>
    /// <param name="System.String text">
    /// Text to show.
    /// </param>
    /// <param name="System.Float lifetime">
    /// Time to show subtitles.
    /// </param>
    public void showSubtitles(string text, float lifetime)
    {
        // A new call replaces the text and restarts the timer even while a subtitle is already
        // showing, and the slide-in clip plays again.
        subtitleTimer = lifetime;
        subtitleAnim.enabled = true;
        subtitleAnim.Play("subtitlesSlideIn");
        subtitleShowing = true;
        subtitleText.text = text;
        return;
    }

    /// <summary>
    /// Hides the subtitles from UI.
    /// </summary>
    public void hideSubtitles()
    {
        // Pause, the end panels, Restart and NextLevel call this even when nothing is showing; it
        // plays the slide-out clip each time.
        subtitleTimer = 0;
        subtitleAnim.enabled = true;
        subtitleAnim.Play("subtitlesSlideOut");
        subtitleShowing = false;
        return;
    }

    /// <summary>
    /// Hide the objective arrow from the UI.
    /// </summary>
    public void hideArrow()
    {
        objectiveArrow.gameObject.SetActive(false);
        // With the target cleared, showing the arrow again requires a new target through
        // showArrow.
        arrowTarget = null;
        arrowVisible = false;
        return;
    }

    /// <summary>
    /// WaitAndPlay waits a determined amount of time and starts an animation by setting animator enabled.
    /// </summary>
    /// <param name="UnityEngine.Animator animator">
    /// Animator object.
    /// </param>
    /// <param name="System.String animation">
    /// Text with the animation state to run.
    /// </param>
    /// <param name="System.Float waitTime">
    /// Float value holding the time to wait in seconds.
    ///</param>
    /// <returns>IEnumerator, for yielding waitTime.</returns>
    private IEnumerator WaitAndPlay(Animator animator, string animation, float waitTime) {
        // WaitForSeconds counts scaled time, so a pause during the delay holds the clip until
        // timeScale is nonzero again.
        yield return new WaitForSeconds(waitTime);
        // Enabling the animator here is what lets the animators disabled in Start play at all.
        animator.enabled = true;
        animator.Play(animation);
    }
}
