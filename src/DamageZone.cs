using UnityEngine;

/// <summary>
/// Cycles the hazard on and off and damages the player only while it is emitting.
/// </summary>
public class DamageZone : MonoBehaviour {
	
	//Damage zone script attached onto DamageZone Object

	AudioSource audio;
	ParticleSystem particles;

	bool emitting;

	float timer; //timer

	public bool active; //effect toggled on screen
	/// <summary>
	/// Starts off, turns on after interval seconds, then alternates every interval seconds.
	/// </summary>
	public float interval = 5f; //cycle time between off, from 0 --> interval, and on, interval --> 0
	
	void Start () {
		// Requires a child named "Effect" holding both the AudioSource and the ParticleSystem.
		audio = transform.Find("Effect").gameObject.GetComponent<AudioSource>();
		particles = transform.Find("Effect").gameObject.GetComponent<ParticleSystem>();
	}
	
	void Update () {
		//timer toggling on/off
		if (timer < interval){
			timer += Time.deltaTime;
		} else {
			timer = 0;

			//toggle back and forth based on whether emitting bool is true
			if (emitting){
				turnOff();
			} else {
				turnOn();
			}
		}
	}

	//turn on vfx and sfx
	void turnOn(){
		emitting = true;

		particles.Play();
		audio.Play();
	}

	//turn off vfx and sfx
	void turnOff(){
		emitting = false;

		particles.Stop();
		audio.Stop();
	}

	//triggered while staying in zone
	void OnTriggerStay2D(Collider2D coll){

		//apply damage
		if (coll.gameObject.tag == "Player" && emitting){

			// 600 damage per second while inside and emitting. For example, 0.5 s inside gives
			// 300.
			coll.gameObject.GetComponent<Damage>().ApplyDamage(600*Time.deltaTime);
		}
	}
}
