/*
 * Once the crate has nearly stopped and its speed has stayed steady, or once it hangs from the
 * magnet, it destroys the parachute, the rope renderers, the DrawDistanceJoints component and
 * every DistanceJoint2D. The done flag makes this happen only once.
 */
using UnityEngine;

public class ParachuteCut : MonoBehaviour {
	private GameObject parachute;
	private LineRenderer[] lines;
	private Rigidbody2D body;
	private DistanceJoint2D[] joints;
	private bool done;
	/// <summary>
	/// Starting at infinity means the steadiness test cannot pass on the first frame.
	/// </summary>
	private float prevVel =Mathf.Infinity;

	void Start () {
		parachute = transform.Find("parachute").gameObject;
		lines = transform.GetComponentsInChildren<LineRenderer>();
		body = gameObject.GetComponent<Rigidbody2D>();
		joints = gameObject.GetComponents<DistanceJoint2D>();
	}
	
	// Update is called once per frame
	void Update () {
		if (!done){
			if ((body.velocity.magnitude < 0.1f && Mathf.Abs(prevVel-body.velocity.magnitude)<0.05f) || transform.parent.gameObject.tag == "magnet"){
				Destroy(parachute);
				foreach (LineRenderer line in lines){
					Destroy(line.gameObject);
				}
				Destroy(gameObject.GetComponent<DrawDistanceJoints>());
				foreach (DistanceJoint2D joint in joints){
					Destroy(joint);
				}
				done = true;
			}
			prevVel= body.velocity.magnitude;
		}
	}
}
