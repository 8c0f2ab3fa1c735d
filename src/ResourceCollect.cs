/*
 * A spinning pickup. On its first contact with the player, it plays its sound and adds amount to
 * fuel or health by passing the negative of amount to consumeFuel or ApplyDamage. It then shrinks
 * and is destroyed after 0.5 seconds.
 */
using UnityEngine;

public class ResourceCollect : MonoBehaviour {
	public string type;
	public float amount;
	private bool taken;
	
	void Start () {

	}
	
	void Update () {
		transform.Rotate(0,100*Time.deltaTime,0);
		if (taken){
			// The scale shrinks by 2 per second, so it loses 1 unit before the delayed Destroy.
			transform.localScale = new Vector3(transform.localScale.x- Time.deltaTime*2, transform.localScale.y- Time.deltaTime*2,1);
		}
	}

	void OnTriggerEnter2D(Collider2D coll){
		if (coll.gameObject.tag == "Player" && !taken){
			switch (type){
			case "Fuel":
				gameObject.GetComponent<AudioSource>().Play();
				coll.gameObject.GetComponent<Fuel>().consumeFuel(-amount);
				break;
			case "Repair":
				gameObject.GetComponent<AudioSource>().Play();
				coll.gameObject.GetComponent<Damage>().ApplyDamage(-amount);
				break;
			}
			Destroy(gameObject, 0.5f);
			// taken stops a second contact from collecting the pickup twice.
			taken = true;
		}
	}
}
