using UnityEngine;

public class DragLift : MonoBehaviour {

	//Drag and lift script attached to helicopter parts

	public float coefficient; 
	public float liftcoeff;
	public float area;

	Rigidbody2D body;

	//different fluid mediums that can adjust the forces
	public float fluid;
	public float previousFluid; //to check if different

	float xVel; //horizontal velocity of body in local reference frame
	
	void Start () {
		// 2*ex*ey is half the bounding box area. For example, extents 1 and 0.5 give 1.
		area = 2f * gameObject.GetComponent<Collider2D>().bounds.extents.x * gameObject.GetComponent<Collider2D>().bounds.extents.y; //calc area
		body = gameObject.GetComponent<Rigidbody2D>(); //store rigidbody
	}
	
	void Update () {
		
	}

	//do every physics step
	void FixedUpdate() {
		// Lift depends only on the sideways speed in the part's own frame.
		xVel = Mathf.Abs(transform.InverseTransformDirection(body.velocity).x); //apply drag on world reference frame (up direction = lift, opposite of velocity = drag)

		// Drag is 0.5*fluid*coefficient*area*v² and points against the velocity.
		body.AddForce(-body.velocity.normalized * body.velocity.sqrMagnitude * 0.5f * fluid * coefficient * area); //apply drag
		body.AddForce(transform.up * xVel * xVel * 0.5f * fluid * liftcoeff * area); //apply lift
		body.AddTorque(-body.angularVelocity * fluid * 0.00001f * body.mass); //apply fluid on angular velocity
		
		// fluid must be set again before every step. A step where it stays 0 applies no force at
		// all.
		fluid = 0;
	}

	//if physics body is no longer attached, update new physics body it is meant to apply the drag and lift on
	public void updateBody(){
		// Call after a Rigidbody2D is added back, as Magnet.Detach does; the old reference points
		// to a destroyed body.
		body = gameObject.GetComponent<Rigidbody2D> ();
	}
}
