/*
 * A trigger fluid whose density rises linearly from minDensity at its top edge to maxDensity at
 * its bottom edge. On each trigger stay it pushes overlapping non-trigger rigidbodies upward by an
 * amount that scales with the square of their submerged fraction, and adds to their DragLift fluid
 * value. The surface bounds are worked out once in Start.
 */
using UnityEngine;

public class Buoyancy : MonoBehaviour {

	public float minDensity;
	public float maxDensity;

	private float topY;
	private float bottomY;
	private float maxDepth;
	private BoxCollider2D boxcollider;
	private float diff;

	void Start () {
		boxcollider = gameObject.GetComponent<BoxCollider2D>();
		topY = transform.position.y + boxcollider.offset.y + boxcollider.bounds.extents.y;
		bottomY = transform.position.y + boxcollider.offset.y - boxcollider.bounds.extents.y;
		maxDepth = topY - bottomY;
		diff = maxDensity - minDensity;
	}
	
	void Update () {
	
	}

	void OnTriggerStay2D(Collider2D coll)
	{
		if (!(coll.isTrigger) && (coll.GetComponent<Rigidbody2D>()!=null))
		{
			DragLift drag = coll.GetComponent<DragLift>();
			Rigidbody2D body = coll.GetComponent<Rigidbody2D>();
			// This is the depth of the body's lowest edge below the surface. With topY 10, y 9.5
			// and extent 0.5, depth is 1 and percent is 1, so the body is fully submerged.
			float depth = topY - coll.transform.position.y + coll.bounds.extents.y;
			float density = minDensity + depth / maxDepth * diff;
			float percent = depth / (coll.bounds.extents.y*2);
			percent = Mathf.Clamp(percent,0f,1f);
			drag.fluid += density * percent;
			// gravity.y is negative, so the negated up vector gives an upward force.
			body.AddForce(-Vector2.up * density * Physics2D.gravity.y * drag.area * percent * percent);
		}
	}
}
