/*
 * Handles the helicopter's lift, tilt and facing. Each Throttle call adds 4 to rotorSpeed and
 * burns fuel. Update removes 2 per frame, spins the blades, sets the sound pitch and volume, and
 * turns the helicopter toward the objective transform that Mission assigns. FixedUpdate pushes
 * along the helicopter's up axis with a force scaled by rotor speed and by how far the local
 * vertical speed is from targetYvel.
 */
using UnityEngine;

public class Rotor : MonoBehaviour {
	private Transform mainblade;
	private Transform tailblade;
	public float forceAmount;
	public int maxRotorSpeed;
	public int rotorSpeed;
	private Rigidbody2D chopperBody;
	public float targetYvel;
	public float rotateSpeed;
	public float maxAnglVel;
	public float damper;
	private Fuel fuel;
	private Transform magnet;
	public Transform objective;
	private AudioSource sound;
	private Controls controls;
	private float direction = 1;
	
	void Awake () {
		controls = gameObject.GetComponent<Controls>();
		direction = transform.localScale.x;
		mainblade = transform.FindChild("MainBlade");
		tailblade = transform.FindChild("TailBlade");
		chopperBody = gameObject.GetComponent<Rigidbody2D>();
		fuel = gameObject.GetComponent<Fuel>();
		magnet = GameObject.Find("magnet").transform;
		sound = gameObject.GetComponents<AudioSource>()[0];
	}

	void Update () {
		if (rotorSpeed > 0f){
			if (!sound.isPlaying){
				sound.Play ();
			}
			// With rotorSpeed 50 of 100, the pitch is 1.05 and the volume is 0.5.
			sound.pitch = 1+((float)rotorSpeed/maxRotorSpeed)*0.1f;
			sound.volume =  ((float)rotorSpeed/maxRotorSpeed);
		}
		else if (sound.isPlaying){
			sound.Pause ();
		}
		tailblade.Rotate(0,0,rotorSpeed);
		mainblade.Rotate(0,rotorSpeed,0);
		if (rotorSpeed > 0){
			// An odd value can reach -1 for one frame before the else branch resets it to 0.
			rotorSpeed-=2;
		}
		else{
			rotorSpeed = 0;
		}
		if (direction != -1f){
			if (transform.position.x > objective.position.x){
				Flip(-1f);
			}
		}
		if (direction != 1f){
			if (transform.position.x < objective.position.x){
				Flip(1f);
			}
		}
	}
	
	void FixedUpdate(){
		float currentYvel = transform.InverseTransformDirection (chopperBody.velocity).y;
		if (rotorSpeed != 0f){
			// With targetYvel 5 and a current speed of 2, the factor is (5-2)/5 = 0.6. Above the
			// target speed, the factor turns negative and pushes down.
			chopperBody.AddForce(forceAmount*transform.up*((float)rotorSpeed/maxRotorSpeed)*((targetYvel-currentYvel)/targetYvel));
		}
	}
	
	public void Throttle(){
		fuel.consumeFuel(Time.deltaTime*60);
		// The speed can overshoot the maximum by up to 3; with a maximum of 98 and a speed of 96,
		// it becomes 100.
		if (rotorSpeed < maxRotorSpeed){
			rotorSpeed += 4;
		}
	}
	
	public void Rotate(float direction){
		// Torque is added only while the spin in that direction is below maxAnglVel. A negative
		// direction adds positive torque.
		if ((direction < 0 && chopperBody.angularVelocity < maxAnglVel) || (direction > 0 && chopperBody.angularVelocity > -maxAnglVel)){
			chopperBody.AddTorque(-direction*rotateSpeed);
		}
	}
	public void Flip(float target){
		if (controls.isEnabled){
			// direction moves 12 units per second toward the target and is clamped to ±1, so a
			// full turn from 1 to -1 takes about 1/6 second. Both the helicopter and the magnet
			// are mirrored by it.
			direction = direction + target*12f*Time.deltaTime;
			direction = Mathf.Clamp(direction,-1f,1f);
			transform.localScale = new Vector3(direction,1,1);
			magnet.localScale = new Vector3(direction,1,1);
		}
	}
	public void Damp(){
		if (chopperBody.angularVelocity != 0){
			// The counter-torque grows with the angular velocity, the mass and damper.
			chopperBody.AddTorque(-chopperBody.angularVelocity * chopperBody.mass * damper);		
		}
	}
}
