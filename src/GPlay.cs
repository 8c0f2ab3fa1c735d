using UnityEngine;

// Needed for API
using GooglePlayGames;
 

public class GPlay : MonoBehaviour {
	
	//Script attached to a global object. Used for google play login and overall achievement / leaderboard support

	bool isAndroid;

	void Start () {
		// On other platforms every method here does nothing.
		if (Application.platform == RuntimePlatform.Android){ //is Android build?
			isAndroid = true;
		}

		if (isAndroid) {
			PlayGamesPlatform.DebugLogEnabled = true; //enable debug log for authentication debug and setup
			
			PlayGamesPlatform.Activate(); //active google play services
			
			//log user in on first start, or when the last login attempt succeeded
			if (!PlayerPrefs.HasKey("LoggedIn") || PlayerPrefs.GetInt("LoggedIn") == 1){
				logIn();
			}
		}
	}
	
	void Update () {
	
	}

	//log in method available anywhere
	public void logIn(){
		if (isAndroid) {
			// The result arrives in a callback and only decides whether the next start logs in
			// automatically.
			Social.localUser.Authenticate((bool success) => {
				if (success) {
					PlayerPrefs.SetInt("LoggedIn", 1); //logged in
				} else {
					PlayerPrefs.SetInt("LoggedIn", 0);
				}
			});
		}
	}

	//achievements can be called from anywhere
	public void showAchievements(){
		if (isAndroid){
			Social.ShowAchievementsUI();
		}
	}

	//current leading score can be called from anywhere
	public void showLeaderBoard(){
		if (isAndroid){
			Social.ShowLeaderboardUI();
		}
	}
}
