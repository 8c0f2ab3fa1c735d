/*
 * Holds one mission step whose completion rule depends on the type string. For "pickUp", it
 * completes once the target's parent is tagged "magnet". For "landingPad" and the two passenger
 * types, it completes when the player stays nearly motionless in the trigger. For "dropZone", it
 * completes when an object tagged "Finished" touches it. Mission sets isActive and reads
 * isCompleted. For passenger types, the target's sprite shows the passengers until pickup and
 * after drop-off.
 */
using UnityEngine;

public class Objective : MonoBehaviour {
	public bool isActive;
	public Transform targetLocation;
	public bool isCompleted;
	public string type;
	public string explanation;
	private float prevVel = 1f;
	private SpriteRenderer passengers;
	
	// Use this for initialization
	void Start () {
		// Any targetLocation set in the Inspector is replaced by the "Target" child.
		targetLocation = transform.FindChild("Target");
		if (type == "passengerPickUp" || type == "passengerDrop"){
			passengers = targetLocation.gameObject.GetComponent<SpriteRenderer>();
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (type == "pickUp" && isActive){
			if (targetLocation.parent.gameObject.tag == "magnet"){
				isCompleted = true;
			}
			else{
				// While the cargo waits, it carries the "Objective" tag.
				if (targetLocation.gameObject.tag != "Objective"){
					targetLocation.gameObject.tag = "Objective";	
				}
			}
		}
		if (!isCompleted && isActive && type == "dropZone" && gameObject.tag != "DropZone"){
			gameObject.tag = "DropZone";
		}
		if (isCompleted){
			if (type == "passengerPickUp"){
				if (passengers.enabled){
					passengers.enabled = false;
				}
			}
			else if (type == "passengerDrop"){
				if (!passengers.enabled){
					passengers.enabled = true;
				}
			}
		}
		else if (!isCompleted){
			if (type == "passengerPickUp"){
				if (!passengers.enabled){
					passengers.enabled = true;
				}
			}
			else if (type == "passengerDrop"){
				if (passengers.enabled){
					passengers.enabled = false;
				}
			}
		}
	}
	
	void OnTriggerStay2D(Collider2D coll){
		if (coll.gameObject.tag == "Player"){
			if (type == "landingPad" || type == "passengerDrop" || type == "passengerPickUp"){
				if (isActive){
					// Both this contact and the previous one must be under 0.001. prevVel starts
					// at 1, so the first contact can never complete the objective.
					if (coll.attachedRigidbody.velocity.magnitude < 0.001f && prevVel < 0.001f){
						isCompleted = true;
					}
					prevVel = coll.attachedRigidbody.velocity.magnitude;
				}
			}
		}
		if (coll.gameObject.tag == "Finished"){
			if (type == "dropZone" && isActive){
				// Both tags are cleared so the same pair cannot trigger again.
				gameObject.tag = "Untagged";
				coll.gameObject.tag = "Untagged";
				isCompleted = true;
			}
		}
	}
}
