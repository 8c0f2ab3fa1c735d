using UnityEngine;

/// <summary>
/// Picks up "Objective" cargo on contact with the magnet surface, carries it as a child and
/// releases it on a drop zone.
/// </summary>
public class Magnet : MonoBehaviour {
	
	//Magnet script attached onto Unity object in Helicopter prefab

	GlobalVars globalVars;

	Transform helicopter;
	Rigidbody2D magnetbody; //the 'magnet' object that is used to attach
	
	public EdgeCollider2D surface; //bottom surface of magnet object, used as orientable contacting area instead of circle like unity does it
	
	bool isConnected; //in attach mode?
	
	float defaultMass;
	
	float connectedMass; //where storage of attached items' current states are stored
	Transform connectedTransform;
	DragLift connectedDrag;
	Collider2D connectedColl;

	//original variables potentially changed upon attachment
	Vector3 originalScale;
	Transform originalParent;

	AudioSource[] audiosources;

	void Start () {
		audiosources = gameObject.GetComponents<AudioSource>();
		globalVars = GameObject.Find ("Global").GetComponent<GlobalVars> ();
		surface = gameObject.GetComponent<EdgeCollider2D> ();

		magnetbody = gameObject.GetComponent<Rigidbody2D> (); //used to control mass of helicopter based on colliding objects
		defaultMass = magnetbody.mass;

		helicopter = GameObject.FindWithTag ("Player").transform;
	}

	void Update () {
		
	}
	
	void OnCollisionEnter2D(Collision2D coll){
		
		// otherCollider is the magnet's own collider in this contact.
		Collider2D otherCollider = coll.contacts[0].otherCollider; //first store the collider that has been collided to
		
		//proper magnet surface is being used, is magnetic, correct tag, not connected, then connect
		if (otherCollider == surface && coll.rigidbody != null && coll.gameObject.tag == "Objective" && !isConnected){
			
			globalVars.openAchievement("attached");

			//play sound
			audiosources[0].Play();
			
			//reset magnet motion
			magnetbody.angularVelocity = 0;
			magnetbody.velocity = Vector2.zero;
			
			//change mass based on colliding object
			magnetbody.mass += coll.rigidbody.mass;
			
			//set layer of object to the new layer so it is not colliding
			coll.gameObject.layer = 9;
			
			//store connected variables based on attached object
			connectedMass = coll.rigidbody.mass;
			// Cargo must have a DragLift; it is disabled here and re-enabled on detach.
			connectedDrag = coll.gameObject.GetComponent<DragLift>();
			connectedTransform = coll.transform;
			connectedColl = coll.collider;
			
			// The mass was read before this line; without a body, the cargo moves with its parent.
			Destroy(coll.rigidbody); //destroy the rigidbody to make it static and under parent influence
			
			connectedDrag.enabled = false; //no fluid dynamics while attached
			
			//store original variables
			originalParent = connectedTransform.parent;
			originalScale = connectedTransform.localScale;
			
			//now set it to be child of magnet
			connectedTransform.parent = transform;
			
			// Reparenting changes localScale to keep the world size. Writing the old local value
			// back makes the cargo scale with the magnet.
			connectedTransform.localScale = originalScale;
			
			originalScale = connectedTransform.localScale; //store scale again
			
			isConnected = true;
		} 
		
		//detach if attached and touch top of a droparea, aka meeting the connected collider with other collider
		if (otherCollider == connectedColl && coll.gameObject.tag == "DropZone" && isConnected) {
			
			Detach();
		}
	}
	
	//detach when detach criteria met or caught in destroyobstacle prefab
	public void Detach(){
		
		// Does nothing without cargo, so Damage.Destroy may call it at any time.
		if (isConnected){
			
			audiosources[1].Play();
			
			magnetbody.mass = defaultMass; //change back to default mass
			
			connectedTransform.parent = originalParent; //restore original parent
			
			Rigidbody2D rb2d = connectedTransform.gameObject.AddComponent<Rigidbody2D>(); //add rigidbody back
			
			//apply rigidbody2d characteristics
			rb2d.mass = connectedMass; 
			// The released cargo keeps the magnet's current motion.
			rb2d.velocity = magnetbody.velocity;
			rb2d.angularVelocity = magnetbody.angularVelocity;
			
			rb2d.drag = 0;
			rb2d.angularDrag = 0;
			
			connectedDrag.enabled = true;
			connectedDrag.updateBody();
			
			// The new tag stops it matching "Objective", so it cannot be picked up again.
			connectedTransform.gameObject.tag = "Finished"; //set finished tag
			
			isConnected = false;
			
			// Reparenting back changed localScale again, so the stored value is written back.
			connectedTransform.localScale = originalScale; //restore scale
			
		}
	}
	
}
