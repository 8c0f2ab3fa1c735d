using UnityEngine;


/// <summary>
/// Reads keyboard and on-screen buttons and drives the Rotor. It does nothing while isEnabled is
/// false.
/// </summary>
public class Controls : MonoBehaviour {

	//controls attached to Helicopter

	Rotor rotor; //rotor script on child object
	public bool isEnabled; //is this script running and accepting input?

	//button status on screen
	public bool rotorPressed;
	public bool cwPressed;
	public bool ccwPressed;

	string controlMode; //keyboard/touch
	
	void Start () {
		controlMode = PlayerPrefs.GetString("Controls");

		rotor = gameObject.GetComponent<Rotor>();
		isEnabled = true;
		
	}
	
	void Update () {
		if (isEnabled){


			//throw raising force against lift when up arrow or touch button pressed
			if (Input.GetKey(KeyCode.UpArrow) || rotorPressed){
				rotor.Throttle();
			} 

		}
	}

	//rotate if requested to do so, otherwise counter rotational force
	void FixedUpdate () {
		if (isEnabled){
			
			// The keyboard axis takes priority over the on-screen buttons and is passed unscaled.
			if (Input.GetAxisRaw("Horizontal") != 0){
			
				rotor.Rotate(Input.GetAxisRaw("Horizontal"));

			} else if (cwPressed){ //rotate cw if clockwise pressed on screen
			
				// Button input is scaled by step length times 60, so a 1/60 s step gives 1.
				rotor.Rotate(1f * Time.deltaTime * 60f);

			} else if (ccwPressed){ //rotate ccw if counter clockwise pressed on screen

				rotor.Rotate(-1f * Time.deltaTime * 60f);

			} else {
			
				// Damp only runs when there is no rotation input at all.
				rotor.Damp(); //at rest, turns back upright

			}
		}
	}
}
