using UnityEngine;

/// <summary>
/// Tracks fuel, turns the controls off and on with it, and fails the mission after a stall without
/// fuel.
/// </summary>
public class Fuel : MonoBehaviour {
	
	//Fuel script for tracking amount of fuel, and whether it is empty
	
	float maxFuel;
	public float fuel;

	Controls controls;
	UI ui;

	Rigidbody2D body;

	float counter; //fuel ending counter. If no upward velocity and no fuel longer than 4 seconds, you lose

	void Start () {
		body = gameObject.GetComponent<Rigidbody2D>();

		ui = GameObject.Find ("UI").GetComponent<UI>();
		// The inspector value becomes the ceiling for refills.
		maxFuel = fuel; //store max fuel

		controls = gameObject.GetComponent<Controls>();
	}
	
	void Update () {

		//activate counter if fuel empty
		if (fuel <= 0){
			counter += Time.deltaTime;
		}

		//no fuel for 4 seconds and no velocity, fail mission
		if (counter > 4){
			// After 4 s without fuel, failure waits until speed drops to 0.1 or less.
			if (body.velocity.magnitude <= 0.1f){
				ui.MissionFailed("out of fuel!");
			}
		}
	}

	//consume fuel, also checks when empty and when filling back up
	public void consumeFuel(float amount){
		fuel -= amount;
		fuel = Mathf.Clamp (fuel, 0, maxFuel); //clamp it at maximum and zero

		if (fuel <= 0) {
			// This toggles the component itself, stopping its Update and FixedUpdate, not the
			// isEnabled flag.
			controls.enabled = false;
		}

		if (fuel > 0){
			controls.enabled = true;
			// Only a refill, meaning a negative amount, restores controls and clears the
			// countdown.
			counter = 0; //reset counter if controls restored
		}
	}
}
