using UnityEngine;

/// <summary>
/// Draws each DistanceJoint2D on this object as a line between its two anchors.
/// </summary>
public class DrawDistanceJoints : MonoBehaviour {

	//used to draw line renderer based on distance joint2D values. Attached to script that wants to control the distance joint's line renderer

	DistanceJoint2D[] distanceJoints;
	LineRenderer[] lineRenderers;

	void Start () {
		distanceJoints = gameObject.GetComponents<DistanceJoint2D>(); //find distance joints
		lineRenderers = gameObject.GetComponentsInChildren<LineRenderer>(); //find line renderers

		//does not always have line renderers under this object, so look under the parent object instead
		if (lineRenderers.Length == 0){
			// With no child renderers, this object must have a parent.
			lineRenderers = gameObject.transform.parent.gameObject.GetComponentsInChildren<LineRenderer>();
		}
	}


	void Update () {
		// Joints and line renderers pair by index, so there must be at least as many renderers as
		// joints.
		for (int i = 0; i < distanceJoints.Length; i++){

			//find the position of the anchor point of joint in world space, through local space of the object
			Vector3 anchor = distanceJoints[i].transform.TransformPoint(distanceJoints[i].anchor);

			Vector3 connectedAnchor;

			//if joint is attached to something, find world space position of connected Anchor, otherwise it's just the position
			if (distanceJoints[i].connectedBody != null){
				connectedAnchor = distanceJoints[i].connectedBody.transform.TransformPoint(distanceJoints[i].connectedAnchor);
			} else {
				// Without a connected body, connectedAnchor is already a world position.
				connectedAnchor = distanceJoints[i].connectedAnchor;
			}

			//set first and second points of joint to world space position of anchors
			lineRenderers[i].SetPosition(0, anchor);
			lineRenderers[i].SetPosition(1, connectedAnchor);

		}

	}

}
