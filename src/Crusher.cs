using UnityEngine;

public class Crusher : MonoBehaviour {

	//script attached to crusher obstacle

	public GameObject cube; //thrown out object
	Transform spawner; //spawn position for cube. gun barrel
	GlobalVars globalVars;

	public Vector3 throwSpeed; //velocity of cube

	public bool autoSpawn; //true if object automatically throws things
	public float spawnInterval; //time between each spawn
	float timer; //timer

	public bool setColor = true; //match color of thrown cube as what was destroyed

	public string newName; //name of thrown objects

	public bool destroyPlayer = true; //is player destroyed upon collision
	public bool throwThings = true; //does crusher throw things

	void Start () {
		globalVars = GameObject.Find ("Global").GetComponent<GlobalVars> ();
		// Requires a child named "Spawner"; every thrown cube starts there.
		spawner = transform.Find("Spawner");
	}

	void Update () {
		if (autoSpawn){
			timer += Time.deltaTime;

			//throw at an interval
			if (timer > spawnInterval){
				// Reset to 0 rather than subtracting the interval, so any overshoot is dropped.
				timer = 0; 
				
				//throw cube with set speed
				GameObject newcube = Instantiate(cube) as GameObject;
				newcube.transform.position = spawner.position;
				// Thrown cubes are parented to the spawner, so destroying the crusher also removes
				// them.
				newcube.transform.parent = spawner;
				newcube.GetComponent<Rigidbody2D>().velocity = throwSpeed;

				//change name
				newcube.gameObject.name = newName;
			}
		}


	}

	//when colliding with target
	void OnTriggerEnter2D(Collider2D coll){

		//destroy if target
		if (coll.gameObject.name == "Target"){

			//store color
			Color color = coll.gameObject.GetComponent<SpriteRenderer>().color; 
			// The colour is read before the target is destroyed. Targets are matched by name, not
			// by tag.
			Destroy(coll.gameObject);

			if (throwThings){

				//throw cube
				GameObject newcube = Instantiate(cube) as GameObject; 
				
				if (setColor){
					newcube.GetComponent<SpriteRenderer>().color = color;
				}
				
				newcube.transform.position = spawner.position;
				newcube.transform.parent = spawner; //set parent to spawn barrel
				
				newcube.GetComponent<Rigidbody2D>().velocity = throwSpeed; //velocity of thrown cube

				//set name
				newcube.gameObject.name = newName;
			}

		//collides with player
		} else if (coll.gameObject.tag == "Player"){

			if(destroyPlayer){
				
				globalVars.openAchievement("kubified"); //kubify achievement
				
				// 10000 brings health to zero, and so destroys the helicopter, whenever maxHealth
				// is at most 10000.
				coll.gameObject.GetComponent<Damage>().ApplyDamage(10000); //damage player
				
				//throw cube. Color red to indicate successful hit
				GameObject newcube = Instantiate(cube) as GameObject; 
				// Always red here, whatever setColor is, and newName is not applied to this cube.
				newcube.GetComponent<SpriteRenderer>().color = Color.red;
				newcube.transform.position = spawner.position;
				newcube.transform.parent = spawner; 
				newcube.GetComponent<Rigidbody2D>().velocity = throwSpeed; 
			}

		} 
	}
}
