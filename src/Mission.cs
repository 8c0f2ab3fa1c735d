/*
 * Steps through the objectives array in order. startMission caches the helicopter's components and
 * activates objective 0. Update then advances currentObjective whenever the active objective
 * reports isCompleted. setActive clears every objective, then either activates the next one
 * (arrow, subtitles, rotor facing target) or, past the last index, marks the mission complete and
 * disables the controls.
 */
using UnityEngine;

public class Mission : MonoBehaviour {
	public bool useMagnet;
	private GameObject magnet;
	private GameObject helicopter;
	private Rotor rotor;
	public Objective[] objectives;
	public int currentObjective;
	public bool missionComplete;
	private UI ui;
	private Damage damage;
	private Fuel fuel;
	private Controls controls;
	private bool missionStarted;
	private float missionCompleteTimer;
	private float timer;

	void Start () {
	}

	void Update () {
		// Elapsed time counts only after startMission, before completion, and while the helicopter
		// is not destroyed.
		if (missionStarted && !missionComplete && !damage.destroyed){
			timer += Time.deltaTime;
			if (objectives[currentObjective].isCompleted){
				currentObjective++;
				setActive(currentObjective);
			}
		}
		if (missionComplete){
			missionCompleteTimer +=Time.deltaTime;
		}
		// Once the completion timer reaches one second, this runs on every following frame.
		if (missionCompleteTimer >= 1f){
			ui.MissionCompleted(timer);
			ui.hideArrow();
		}
	}
	
	private void setActive(int i){
		foreach (Objective objective in objectives){
			ui.hideArrow();
			objective.isActive = false;	
		}
		if (i < objectives.Length){
			// isCompleted is cleared so the newly active objective must be completed again.
			objectives[i].isCompleted = false;
			objectives[i].isActive = true;
			ui.showArrow(objectives[i].targetLocation);
			ui.showSubtitles(objectives[i].explanation, 5f);
			rotor.objective = objectives[i].gameObject.transform;
		}
		else {
			missionComplete = true;
			controls.isEnabled = false;
		}
	}
	
	public void startMission(){
		missionStarted = false;
		missionComplete = false;
		currentObjective = 0;
		// These references must be set before setActive, which uses ui, rotor and controls.
		ui = GameObject.Find("UI").GetComponent<UI>();
		helicopter = GameObject.FindWithTag("Player");
		damage = helicopter.GetComponent<Damage>();
		fuel = helicopter.GetComponent<Fuel>();
		rotor = helicopter.GetComponent<Rotor>();
		controls = helicopter.GetComponent<Controls>();
		setActive(currentObjective);
		magnet = GameObject.Find("MagnetHolder");
		if (!useMagnet){
			magnet.SetActive(false);
		}
		missionStarted = true;
	}
}
