using UnityEngine;

public class InitialVelocity : MonoBehaviour {
	
	//designates the initial velocity of object it is attached to

	public Vector2 velocity;
	public float angularvel;
	
	void Start () {
		Rigidbody2D body = gameObject.GetComponent<Rigidbody2D>(); //store rigidbody
		// Applied once on Start; the object needs a Rigidbody2D.
		body.velocity = velocity; //applies velocity that was assigned in the editor
		body.angularVelocity = angularvel; //applies angular velocity that was assigned in editor
	}

	void Update () {
	
	}
}
