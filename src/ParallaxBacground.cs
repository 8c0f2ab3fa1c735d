/*
 * Moves a background layer by the camera's per-frame movement times depth, plus a constant drift.
 * The layer also loops itself. When it drifts past the midpoint between the LeftBound and
 * RightBound objects, it clones itself once at the far side. Once it is fully past the opposite
 * bound, it destroys itself. Clones run the same script, so the loop continues.
 */
using UnityEngine;

public class ParallaxBacground : MonoBehaviour {
	private Transform mainCamera;
	private Vector3 lastpos;
	private Vector3 parallaxmovement;
	public Vector3 driftmovement;
	public float depth;
	private float leftboundX;
	private float rightboundX;
	private bool newSpawned;
	private float LeftX;
	private float RightX;
	private float middle;
	void Start () {
		mainCamera = GameObject.Find("MainCamera").transform;
		// These are the distances from the layer's origin to the outer edges of its leftmost and
		// rightmost child sprites.
		leftboundX = getLeft();
		rightboundX = getRight();
		lastpos = mainCamera.position;
		LeftX = GameObject.Find("LeftBound").transform.position.x;
		RightX = GameObject.Find("RightBound").transform.position.x;
		middle = (RightX + LeftX)/2;
	}

	void LateUpdate () {
		parallaxmovement = mainCamera.position - lastpos;
		lastpos = mainCamera.position;
		// There is no deltaTime here: the movement is per frame, and a timeScale of 0 freezes it.
		transform.Translate((parallaxmovement*depth + driftmovement)*Time.timeScale);
		if (driftmovement.x > 0){
			// With RightX 10 and leftboundX 3, the layer is destroyed past x = 13, which is where
			// its left edge has passed the right bound.
			if (transform.position.x > RightX+leftboundX){
				Destroy(gameObject);
			}
			else if (transform.position.x > middle && !newSpawned){
				spawnNew();
			}
		}
		else if (driftmovement.x < 0){
			if (transform.position.x < LeftX-rightboundX){
				Destroy(gameObject);
			}
			else if (transform.position.x < middle && !newSpawned){
				spawnNew();
			}
		}
	}
	
	private void spawnNew(){
		newSpawned = true;
		GameObject clone = (GameObject) Instantiate(gameObject);
		clone.transform.parent = transform.parent;
		if (driftmovement.x > 0){
			// The clone is placed so that its right edge sits at the left bound.
			clone.transform.position = new Vector3(LeftX - rightboundX, transform.position.y,transform.position.z);
		}
		else{
			clone.transform.position = new Vector3(RightX + leftboundX, transform.position.y,transform.position.z);
		}
	}
	
	/// <summary>
	/// GetComponentsInChildren includes the root, so the root is skipped. The child with the
	/// smallest local x, minus half its sprite's width, gives the left edge.
	/// </summary>
	private float getLeft(){
		Transform left = transform;
		float leftb = Mathf.Infinity;
		Transform[] trans = transform.GetComponentsInChildren<Transform>();
		foreach (Transform tran in trans){
			if (tran.localPosition.x < leftb && tran != transform){
				leftb = tran.localPosition.x;
				left = tran;
			}
		}
		leftb = leftb - left.gameObject.GetComponent<SpriteRenderer>().bounds.extents.x;
		return Mathf.Abs (leftb);
	}
	
	private float getRight(){
		Transform right = transform;
		float rightb = Mathf.NegativeInfinity;
		Transform[] trans = transform.GetComponentsInChildren<Transform>();
		foreach (Transform tran in trans){
			if (tran.localPosition.x > rightb && tran != transform){
				rightb = tran.localPosition.x;
				right = tran;
			}
		}
		rightb = rightb + right.gameObject.GetComponent<SpriteRenderer>().bounds.extents.x;
		return Mathf.Abs (rightb);
	}
}
