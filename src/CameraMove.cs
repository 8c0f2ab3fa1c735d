using UnityEngine;

/// <summary>
/// Keeps the camera on the player while clamping its view inside the level bounds, and fails the
/// mission once the player leaves them.
/// </summary>
public class CameraMove : MonoBehaviour {

	//Camera script attached to Main Camera

	float vertExtent;
	float horzExtent;
	Vector3 prevPosition; //keep of track of cam position

	//extents of game boundaries
	float TopY;
	float BottomY;
	float LeftX;
	float RightX;

	//calculated position
	float xpos;
	float ypos;

	Transform target; //follow target 
	UI ui;
	
	void Start () {
		ui = GameObject.Find ("UI").GetComponent<UI> ();
		vertExtent = gameObject.GetComponent<Camera>().orthographicSize; 
		// Half-width follows the aspect ratio. For example, size 5 on a 1920x1080 screen gives
		// 5*1920/1080 ≈ 8.89 units.
		horzExtent = vertExtent * Screen.width / Screen.height;
	}
	
	void Update(){
		if (target!=null){
			
			//calculate camera position
			xpos = target.position.x;
			ypos = target.position.y;
			
			//clamp camera position to boundaries
			xpos = Mathf.Clamp(xpos, LeftX + horzExtent, RightX - horzExtent);
			// Clamping the centre by the half extents keeps the view's edges inside the bounds.
			ypos = Mathf.Clamp(ypos, BottomY+ vertExtent , TopY - vertExtent);
			
			//set camera position to calculated position and clamped position
			transform.position = new Vector3(xpos, ypos, transform.position.z);	

			//mission failed if helicopter goes out of bounds
			if (target.position.x > RightX+2 || target.position.x < LeftX-2 || target.position.y < BottomY-2){
				// Fails 2 units past the left, right or bottom bound; flying above TopY never
				// fails.
				ui.MissionFailed("where did you go?");
			}

		}
	}

	//update boundary values
	public void updateValues(){
		// Call only after the level and the Player-tagged object exist. Until then target is null
		// and Update does nothing.
		target = GameObject.FindWithTag("Player").transform;
		
		TopY = GameObject.Find("TopBound").transform.position.y;
		BottomY = GameObject.Find ("BottomBound").transform.position.y;
		LeftX = GameObject.Find("LeftBound").transform.position.x;
		RightX = GameObject.Find ("RightBound").transform.position.x;
		
	}

	

}
