/*
 * Runs the main menu's title, chapter, level, help and info screens: each screen slides in or out
 * by enabling its Animator and playing a named clip, and the current screen is kept as a string in
 * globalVars.menuState. Start takes its references from the "Global" object, sets the sound and
 * music icons, and collects ten level buttons with their locks and stars. It then rebuilds
 * whichever screen menuState names. A level unlocks when the previous level of the current chapter
 * has a score above zero, and openLevel checks the same rule before loading the game scene. Escape
 * steps back one screen.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MenuUI : MonoBehaviour {
	public Sprite soundOn;
	public Sprite soundOff;
	public Sprite musicOn;
	public Sprite musicOff;
	private Image sfxImage;
	private Image musicImage;
	public GlobalVars globalVars;
	private AudioSettings audio;
	private GPlay gPlay; 
	private List<GameObject> buttons = new List<GameObject>();
	private List<GameObject> locks = new List<GameObject>();
	private List<List<GameObject>> stars = new List<List<GameObject>>();
	private Ads ads;
	private Animator titleAnimator, chapterAnimator, levelAnimator, helpAnimator, infoAnimator;
	private GameObject googlePlay;

	void Start () {
		gPlay = GameObject.Find("Global").GetComponent<GPlay>();
		ads = GameObject.Find("Global").GetComponent<Ads>();
		globalVars = GameObject.Find("Global").GetComponent<GlobalVars>();
		audio = GameObject.Find("Global").GetComponent<AudioSettings>();
		sfxImage = transform.Find("TitleScreen/SoundButton").gameObject.GetComponent<Image>();
		musicImage = transform.Find("TitleScreen/MusicButton").gameObject.GetComponent<Image>();
		googlePlay = transform.Find("TitleScreen/GooglePlay").gameObject;

		if (Application.platform != RuntimePlatform.Android) {
			googlePlay.SetActive(false);
		}
		
		titleAnimator = transform.Find("TitleScreen").gameObject.GetComponent<Animator>();
		// Each screen's Animator is disabled here and enabled only just before one of its clips is
		// played.
		titleAnimator.enabled = false;
		chapterAnimator = transform.Find("ChapterScreen").gameObject.GetComponent<Animator>();
		chapterAnimator.enabled = false;
		levelAnimator = transform.Find("LevelScreen").gameObject.GetComponent<Animator>();
		levelAnimator.enabled = false;
		helpAnimator = transform.Find("HelpScreen").gameObject.GetComponent<Animator>();
		helpAnimator.enabled = false;
		infoAnimator = transform.Find("InfoScreen").gameObject.GetComponent<Animator>();
		infoAnimator.enabled = false;

		if (!audio.getSFX()){
			sfxImage.sprite = soundOff;
		}
		else{
			sfxImage.sprite = soundOn;
		}
		
		if (!audio.getMusic()){
			musicImage.sprite = musicOff;
		}
		else{
			musicImage.sprite = musicOn;
		}

		// Buttons are found by the names "1" to "10". GameObject.Find only returns active objects,
		// so these must be active when the scene loads; they stay hidden until showLevels runs.
		for (int i=1;i<=10;i++){
			GameObject button = GameObject.Find(""+i);
			buttons.Add(button);
			button.SetActive(false);
		}
		// locks[i] and stars[i] share index i with buttons[i], and stars[i] holds Star1 to Star4
		// in order, so star k lights when the score is above k.
		for (int i=0;i<10;i++){
			GameObject button = buttons[i];
			GameObject locked = button.transform.Find("Lock").gameObject;
			locks.Add(locked);	
			Transform starholder = button.transform.Find("Stars");
			stars.Add(new List<GameObject>());
			for (int j=1;j<=4;j++){
				Transform star = starholder.Find("Star"+j+"BGImg/Star");
				stars[i].Add(star.gameObject);
			}

		}
		// Restores the screen that menuState held when this scene loaded. For "Help", "Info" or
		// any other value, no branch matches and no animator is started.
		if (globalVars.menuState == "Title"){
			titleAnimator.enabled =true;
			titleAnimator.Play("TitleSlideInLeft");
		}
		if (globalVars.menuState == "Level"){
			// The level list for curChapter must be built before its screen slides in.
			showLevels(globalVars.getLevelAmount(globalVars.curChapter));
			levelAnimator.enabled =true;
			levelAnimator.Play("TitleSlideInRight");
			titleAnimator.enabled =true;
			titleAnimator.Play("TitleSlideOutLeft");
		}
		if (globalVars.menuState == "Chapter"){
			chapterAnimator.enabled =true;
			chapterAnimator.Play("TitleSlideInLeft");
			titleAnimator.enabled =true;
			titleAnimator.Play("TitleSlideOutLeft");
		}
		UpdateChapterScores();
		audio.playMusic(0);
		ads.showAd("top");
	}
	/// <summary>
	/// Escape goes back one step: Level goes to Chapter, and Chapter, Help or Info go to Title. On
	/// Title it only flushes PlayerPrefs.
	/// </summary>
	void Update(){
		if (Input.GetKeyDown(KeyCode.Escape)) { 
			if (globalVars.menuState == "Level"){
				gotoChapters();
			}
			else if (globalVars.menuState == "Chapter"){
				gotoTitle();
			}
			else if (globalVars.menuState == "Title"){
				PlayerPrefs.Save();
			}
			else{
				gotoTitle();
			}
		}
	}
	/// <summary>
	/// The slide direction depends on where the menu came from: from Title the chapters enter from
	/// the right, and from Level they enter from the left. Any other state does nothing.
	/// </summary>
	public void gotoChapters(){
		if (globalVars.menuState == "Title"){
			titleAnimator.enabled =true;
			titleAnimator.Play("TitleSlideOutLeft");
			chapterAnimator.enabled =true;
			chapterAnimator.Play("TitleSlideInRight");
			globalVars.menuState = "Chapter";
		}
		else if (globalVars.menuState == "Level"){
			levelAnimator.enabled =true;
			levelAnimator.Play("TitleSlideOutRight");
			chapterAnimator.enabled =true;
			chapterAnimator.Play("TitleSlideInLeft");
			globalVars.menuState = "Chapter";
		}
	}
	public void gotoTitle(){
		// The top ad is shown even when no branch below matches, for example when the menu is
		// already on Title.
		ads.showAd("top");
		if (globalVars.menuState == "Chapter"){
			titleAnimator.enabled =true;
			titleAnimator.Play("TitleSlideInLeft");
			chapterAnimator.enabled =true;
			chapterAnimator.Play("TitleSlideOutRight");
			globalVars.menuState = "Title";
		}
		else if (globalVars.menuState == "Help"){
			titleAnimator.enabled =true;
			titleAnimator.Play("TitleSlideInDown");
			helpAnimator.enabled =true;
			helpAnimator.Play("TitleSlideOutUp");
			globalVars.menuState = "Title";
		}
		else if (globalVars.menuState == "Info"){
			titleAnimator.enabled =true;
			titleAnimator.Play("TitleSlideInUp");
			infoAnimator.enabled =true;
			infoAnimator.Play("TitleSlideOutDown");
			globalVars.menuState = "Title";
		}
	}
	/// <summary>
	/// curChapter and the level buttons are updated in every state, but the slide animation and the
	/// state change happen only from Chapter.
	/// </summary>
	public void gotoLevels(string chaptername){
		globalVars.curChapter = chaptername;
		showLevels(globalVars.getLevelAmount(globalVars.curChapter));
		if (globalVars.menuState == "Chapter"){
			levelAnimator.enabled =true;
			levelAnimator.Play("TitleSlideInRight");
			chapterAnimator.enabled =true;
			chapterAnimator.Play("TitleSlideOutLeft");
			globalVars.menuState = "Level";
		}
	}
	public void gotoInfo(){
		// Help and Info hide the top ad. gotoTitle shows it again on the way back.
		ads.hideAd("top");
		infoAnimator.enabled =true;
		infoAnimator.Play("TitleSlideInDown");
		titleAnimator.enabled =true;
		titleAnimator.Play("TitleSlideOutUp");
		globalVars.menuState = "Info";
	}
	
	public void gotoHelp(){
		ads.hideAd("top");
		helpAnimator.enabled =true;
		helpAnimator.Play("TitleSlideInUp");
		titleAnimator.enabled =true;
		titleAnimator.Play("TitleSlideOutDown");
		globalVars.menuState = "Help";
	}
	
	public void switchSound(){
		// The icon is set from the value read back after the toggle, so it always matches
		// AudioSettings.
		audio.switchSFX();
		if (audio.getSFX()){
			sfxImage.sprite = soundOn;
		}
		else{
			sfxImage.sprite = soundOff;
		}
	}
	public void switchMusic(){
		audio.switchMusic();
		if (audio.getMusic()){
			musicImage.sprite = musicOn;
		}
		else{
			musicImage.sprite = musicOff;
		}
	}
	
	public void openLevel(int number){
		// Score keys are the chapter name followed by a level number, so with curChapter "Ch" and
		// number 3 this checks getScore("Ch2"). Level 1 always opens.
		if (number == 1 || globalVars.getScore(globalVars.curChapter + (number-1))>0){
			ads.hideAd("top");
			audio.stopMusic(0);
			PlayerPrefs.Save();
			globalVars.curLevel = number;
			// menuState is set to "Level" so that Start shows the level list again when the menu
			// scene reloads.
			globalVars.menuState = "Level";
			Application.LoadLevel("GameScene");
		}
	}
	
	/// <summary>
	/// amount must be at most 10, because buttons, locks and stars hold ten entries.
	/// </summary>
	private void showLevels(int amount){
		foreach (GameObject button in buttons){
			button.SetActive(false);
		}
		foreach (GameObject locked in locks){
			locked.SetActive(true);
		}
		for (int i=0;i<amount;i++){	
			int j = (i+1);
			buttons[i].SetActive(true);
			
			if (j == 1){
				locks[i].SetActive(false);
			}
			else if (globalVars.getScore(globalVars.curChapter + (j-1))>0){
				locks[i].SetActive(false);
			}
			
			foreach (GameObject star in stars[i]){
				star.SetActive(false);
			}
				List<GameObject> starsOfButton = stars[i];
				// Stars use this level's own key (j), while the lock uses the previous level
				// (j-1). A score of 2 lights starsOfButton[0] and [1].
				int score = globalVars.getScore(globalVars.curChapter + j);
				if (score>0){
					starsOfButton[0].SetActive(true);
				}
				if (score>1){
					starsOfButton[1].SetActive(true);
				}
				if (score>2){
					starsOfButton[2].SetActive(true);
				}
				if (score>3){
					starsOfButton[3].SetActive(true);
				}
		}			
	}
	
	public void openWebsite(string url){
		Application.OpenURL(url);
	}
	
	/// <summary>
	/// Each active object tagged "Chapter" uses its name as the chapter key. The maximum is four
	/// stars per level, so five levels with a score of 7 displays "7/20".
	/// </summary>
	private void UpdateChapterScores(){
		GameObject[] chapters = GameObject.FindGameObjectsWithTag("Chapter");
		foreach (GameObject chapter in chapters){
			int score = globalVars.getChapterScore(chapter.name);
			int amount = globalVars.getLevelAmount(chapter.name);
			int maxScore = 4*amount;
			Text text = chapter.transform.Find("ScoreText").gameObject.GetComponent<Text>();
			text.text = score + "/" + maxScore;
		}
	}
	
	public void openAchievements(){
		gPlay.showAchievements();
	}
	
	public void openLeaderboards(){
		gPlay.showLeaderBoard();
	}
	
	public void logIn(){
		gPlay.logIn();
	}
}
