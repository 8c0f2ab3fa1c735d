using UnityEngine;

/// <summary>
/// Lives across scene loads and holds chapter data, targets, current level and saved scores.
/// </summary>
public class GlobalVars : MonoBehaviour {

	//global script. Small object remaining persistent, attached to global object

	//struct for level amounts per chapter
	[System.Serializable]
	public struct LevelAmount {
		public string name;
		public int amount;
	}

	public LevelAmount[] levelAmounts; //mapping of levelamounts and chapters
	
	//struct for target times
	[System.Serializable]
	public struct TargetTime {
		public string name;
		public float target;
	}
	public TargetTime[] targetTimes; //mapping of level names to target times

	//game states
	public string menuState; //default state is menu scene
	public string curChapter; //current chapter being played
	public int curLevel; //current level being played within the chapter
	
	void Start () {
		if (!PlayerPrefs.HasKey("timesStarted")){
			PlayerPrefs.SetInt("timesStarted", 0);
		}

		menuState = "Title"; //default for return to menuscene
		
		// Keeps this object alive when scenes change, so the other scripts can always find
		// "Global".
		DontDestroyOnLoad(transform.gameObject); //persistent

		// Redirects to the menu only when starting from InitScene.
		if (Application.loadedLevelName == "InitScene"){
			Application.LoadLevel("MenuScene"); //boot into menu scene from any previous saved data
		}
	}
	
	void Update () {
	
	}

	//level amount per chapter based on level amount mapping
	public int getLevelAmount(string chapter){
		foreach (LevelAmount levelamount in levelAmounts){
			if (levelamount.name == chapter){
				return levelamount.amount;
			}
		}
		// An unknown chapter has 0 levels, so its chapter score is 0.
		return 0; //fails
	}
	
	
	//return target time based on levelname mapping
	public float getTargetTime(string levelname){
		foreach (TargetTime time in targetTimes){
			if (time.name == levelname){
				return time.target;
			}
		}
		// An unknown level name gives a target of 0.
		return 0f; //fail
	}

	//get score from level
	public int getScore(string level){
		// The level name is used directly as the PlayerPrefs key, alongside keys such as
		// "LoggedIn" and "timesStarted".
		if (PlayerPrefs.HasKey(level)){
			return PlayerPrefs.GetInt(level);
		}
		return 0; //fail
	}
	
	//gets total chapter score 
	public int getChapterScore(string name){
		int amount = getLevelAmount(name); //get total num of levels in that chapter

		int score = 0;
		// Levels are numbered from 1 and keyed as chapter plus number, for example "bay city3".
		for (int i = 1; i <= amount; i++){
			score += getScore(name + i); //score is those of each level
		}

		return score;
	}

	//save score if it is greater than current score of that level, also trigger unlock achievements
	public bool saveScore(string level, int score){
		if (PlayerPrefs.HasKey(level)){
			if (score > PlayerPrefs.GetInt(level)){
				PlayerPrefs.SetInt(level, score);
				if (curChapter == "bay city"){
					int temp = getChapterScore(curChapter);
					// The thresholds are checked separately, so a total of 40 opens all three
					// achievements.
					if (temp >= 40){
						openAchievement("bcgold");
					}
					if (temp >= 30){
						openAchievement("bcsilver");
					}
					if (temp >= 20){
						openAchievement("bcbronze");
					}
				}
				// Returns true only for a new best. A first save always counts, even a score of 0.
				return true;
			}
			return false;
		} else {
			PlayerPrefs.SetInt(level, score);
			if (curChapter == "bay city"){
				int temp = getChapterScore(curChapter);
				if (temp >= 40){
					openAchievement("bcgold");
				}
				if (temp >= 30){
					openAchievement("bcsilver");
				}
				if (temp >= 20){
					openAchievement("bcbronze");
				}
			}
			return true;
		}
	}

	public void openAchievement(string name){
		Social.ReportProgress(name, 100, (bool success) => {});
	}
}
