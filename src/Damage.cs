using UnityEngine;

/// <summary>
/// Tracks health, turns impacts into damage and drives the smoke, fire and explosion effects.
/// </summary>
public class Damage : MonoBehaviour {

	//Damage script is attached to helicopter. tracks health of chopper and applies damage from collisions

	GlobalVars globalVars; 
	public Collider2D[] colliders; //colliders of relevance, such as top rotor collider, bottom of skids, etc
	/// <summary>
	/// maxVelocities and damageAmounts are parallel to colliders by index and need at least as many
	/// entries. Index 0 is also used for water entry.
	/// </summary>
	public float[] maxVelocities; //corresponding mapping of collliders to velocities, above which helicopter will be damaged

	public float[] damageAmounts; //corrponding map of damage to multiply by collision velocity. Higher number means more damage
	
	public ParticleSystem fire; //emitted based on health
	public ParticleSystem smoke; //emitted based on health
	public ParticleSystem explosion; //emitted upon destruction
	
	public float health;
	public SpriteRenderer damaged; //helicopter becomes darker as it takes on damage
	Rigidbody2D body;

	bool inWater; //used to adjust fluid density since water is more dense than air
	float maxHealth;
	public bool destroyed;

	Controls control;
	public GameObject[] rotors;

	Magnet magnet;
	AudioSource[] audiosources;

	UI ui;
	float destroyedtimer;
	
	void Awake () {
		globalVars = GameObject.Find ("Global").GetComponent<GlobalVars>();
		ui = GameObject.Find ("UI").GetComponent<UI>();
		audiosources = gameObject.GetComponents<AudioSource>();
		magnet = GameObject.Find ("magnet").GetComponent<Magnet>();
		body = gameObject.GetComponent<Rigidbody2D>();
		
		// The inspector value becomes the ceiling and must be above 0, since damage is divided by
		// it.
		maxHealth = health;  //store max health

		control = gameObject.GetComponent<Controls> ();
		

	}
	
	void Update () {
		//if destroyed, fail level after 2 seconds
		if (destroyed){
			destroyedtimer += Time.deltaTime;
		}
		// Once 2 s have passed after destruction, MissionFailed is called again every frame.
		if (destroyedtimer >= 2f){
			ui.MissionFailed("you crashed!");
		}
		fire.transform.eulerAngles = new Vector3(270,0,0); //keep particle type facing upwards at all times

	}

	//determine if there are any collisions with colliders of concern, and apply damage if above threshold velocity
	void OnCollisionEnter2D(Collision2D coll){
		
		float velocity = coll.relativeVelocity.magnitude; //find collision velocity
		
		// Only the first contact is checked; otherCollider is the helicopter's own collider in
		// that contact.
		Collider2D otherCollider = coll.contacts[0].otherCollider; //find collider
		
		for (int i = 0; i < colliders.Length; i++){
			if (otherCollider == colliders[i]){
				if (velocity > maxVelocities[i]){ //if collider in question and above threshold speed, apply damage
					if (coll.gameObject.name == "hotairballoon"){ //achievement for hitting balloon
						globalVars.openAchievement("balloons");
						
					}
					// Example: damageAmounts 5 at relative speed 12 gives 60 damage.
					ApplyDamage(damageAmounts[i] * velocity); //apply damage scaled by collision velocity
				}
			}
		}
	}

	//in water upon entrance into water trigger
	void OnTriggerEnter2D(Collider2D other){
		float velocity = body.velocity.magnitude; //get velocity for water applied damage

		if (other.gameObject.tag == "Water") {
			globalVars.openAchievement("splash"); //splash down detection

			if (velocity > maxVelocities [0]) { 
				// Example: damageAmounts[0] 5 entering at speed 10 gives 5*0.2*10 = 10 damage.
				ApplyDamage (damageAmounts [0] * 0.2f * velocity); //apply damage for hitting water too fast, but it's only 20% as damaging
			}

			// While inWater is set, ApplyDamage will not start smoke or fire.
			inWater = true;

			//turn off fire and smoke
			if (fire.isPlaying) {
				fire.Stop ();
				// Audio source 4 is the fire loop, 5 the explosion, and 1 to 3 the hit sounds.
				if (audiosources[4].isPlaying){
					audiosources[4].Stop();
				}
			}

			if (smoke.isPlaying) {
				smoke.Stop ();
			}
		}
	}
	
	void OnTriggerExit2D(Collider2D other){
		if(other.gameObject.tag == "Water"){
			inWater = false;
		}
	}
	
	//damage helicopter by input amount
	public void ApplyDamage(float amount){
		// A destroyed helicopter takes no more damage, but the effect checks below still run.
		if (!destroyed){ //don't damage it when destroyed

			//play sound and increase darkness
			audiosources[Random.Range(1,4)].Play();
			
			health -= amount;
			health = Mathf.Clamp(health, 0, maxHealth);
			
			// Darkening grows by amount/maxHealth. For example, 25 damage with maxHealth 100 adds
			// 0.25 alpha.
			damaged.color = new Color(damaged.color.r, damaged.color.g, damaged.color.b, damaged.color.a + amount / maxHealth);
		}

		//smoke threshold
		if (health < maxHealth * 0.5f && !smoke.isPlaying && !inWater){
			smoke.Play(); 
		}
		
		//fire threshold
		if (health < maxHealth * 0.2f && !fire.isPlaying && !inWater){
			fire.Play();
			if(!audiosources[4].isPlaying){
				audiosources[4].Play();
			}
		}

		//stop smoke and fire if healed above threshold
		if (health >= maxHealth * 0.5f){
			if (smoke.isPlaying || fire.isPlaying){
				smoke.Stop();
				fire.Stop();
				if (audiosources[4].isPlaying){
					audiosources[4].Stop();
				}
			}
		}

		//destroyed
		if (health <= 0 && !destroyed) {
			Destroy();
		}
	}

	//destroyed! blow off rotors with physics, play explosion and stop the controls
	public void Destroy(){
		
		// Destroy can also be called directly, so the explosion sound is guarded against
		// replaying.
		if (!audiosources[5].isPlaying){ //play explosion sound only once
			audiosources[5].Play();
		}
		
		explosion.Play();
		
		destroyed = true;
		
		health = 0;
		
		//stop controls
        if (control.isEnabled){
            control.isEnabled = false;
		}

		foreach (GameObject rotor in rotors){
		
			// Each rotor gets its own collider, body and drag so it flies off on its own.
			// liftcoeff stays 0, so rotors only feel drag.
			rotor.AddComponent<BoxCollider2D>();
			Rigidbody2D rotorbody = rotor.AddComponent<Rigidbody2D>();
			rotorbody.mass = 100f;
			
			DragLift ondrag = rotor.AddComponent<DragLift>();
			
			ondrag.coefficient = 0.5f;
			
		}
		
		// Any carried cargo is dropped on destruction.
		magnet.Detach();
		
	}
	
	
}
