using UnityEngine;

/// <summary>
/// Loads each level additively, then spawns the helicopter and starts the camera, UI and mission
/// once loading finishes.
/// </summary>
public class LevelSetup : MonoBehaviour {
	
	//Level setup script attached to a Global object

	public GameObject helicopter; //helicopter prefab
	
	GameObject currentHelicopter;
	GameObject currentLevel;
	
	Mission mission;
	CameraMove cameraMove;
	UI ui;
	
	AsyncOperation loading; //instance of loading progress
	bool loaded; //designates loading in progress
	
	bool waited; //unused variable
	
	GlobalVars globalVars;
	
	void Start () {
		
		globalVars = GameObject.Find ("Global").GetComponent<GlobalVars> ();

		cameraMove = GameObject.Find ("MainCamera").GetComponent<CameraMove> ();
		ui = GameObject.Find ("UI").GetComponent<UI> ();

		ui.levelStarted = false; //hide UI stuff until level is actually finished loading
		
		// The scene name is chapter plus level number, the same format as the score keys.
		LoadLevel(globalVars.curChapter + globalVars.curLevel); //load the current level of the current chapter
		
	}
	
	void Update () {
		
		//level and helicopter is actually loaded onto the scene after it is done loading the scene object in async
		if (loaded && loading.isDone){
			
			// Cleared first so this block runs once per load.
			loaded = false;
			waited = false;
			
			//spawn helicopter at spawnpoint, enable camera following script, but don't enable UI stuff until player taps
			currentLevel = GameObject.FindWithTag("Level");
			Transform point = currentLevel.transform.Find ("SpawnPoint");
			
			SpawnChopper(point);
			
			cameraMove.enabled = true;
			// Must run after SpawnChopper, because it looks up the Player tag.
			cameraMove.updateValues();
			
			ui.UpdateHelicopter();
			
			ui.levelStarted = true;
			// The Mission script is found on "Scripts" in the newly loaded level.
			mission = GameObject.Find ("Scripts").GetComponent<Mission>();
			mission.startMission();

			// Counts every level start, including restarts. The achievement opens from the 100th
			// on.
			PlayerPrefs.SetInt("timesStarted", PlayerPrefs.GetInt("timesStarted") + 1);
			if (PlayerPrefs.GetInt("timesStarted") >= 100){
				globalVars.openAchievement("100");
			}
			
		}
		
	}
	
	//spawn helicopter
	void SpawnChopper(Transform point){
		currentHelicopter = Instantiate (helicopter) as GameObject;
		currentHelicopter.transform.position = point.position;
	}
	
	//Load level based on input scene name
	public void LoadLevel(string levelname){
		// The camera is disabled before the helicopter is destroyed, so Update never follows a
		// destroyed target.
		cameraMove.enabled = false; //to prevent camera position errors on error when camera follow script is still handling an object that has been destroyed
		cameraMove.transform.position = new Vector3(0,0,-20); //move towards middle
		
		//destroy previous level and helicoper so they don't float around and occupy memory
		if (currentLevel != null) { 
			Destroy(currentLevel);	
		}
		
		if (currentHelicopter != null) {
			Destroy(currentHelicopter);	
		}
		
		// Additive loading keeps Global, UI and the camera from the current scene.
		loading = Application.LoadLevelAdditiveAsync(levelname); //load scene by input name as an additive scene to existing scene
		loaded = true; //set flag for loading in progress
	}
	
}
