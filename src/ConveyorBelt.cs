using UnityEngine;
using System.Collections.Generic;

public class ConveyorBelt : MonoBehaviour {

	//Script for conveyor belt obstacles. Attached to ConveyorBelt prefab

	public float velocity;

	SurfaceEffector2D surfeff; //sets velocity of top part of conveyor

	List<GameObject> wheels = new List<GameObject>();
	
	void Start () {

		surfeff = gameObject.GetComponent<SurfaceEffector2D>(); 
		// The effector is what actually moves objects on the belt; the wheels are only visual.
		surfeff.speed = velocity; //velocity
		
		SpriteRenderer[] allsprites = gameObject.GetComponentsInChildren<SpriteRenderer>();
		
		foreach (SpriteRenderer sprites in allsprites){

			//find wheels to rotate
			if (sprites.gameObject.name == "conveyorwheel"){
			
				wheels.Add(sprites.gameObject);

			}

		}
		
	}
	
	//animate wheels
	void Update () {
		foreach (GameObject wheel in wheels){
			// A larger wheel scale gives a slower turn; positive velocity turns the wheels
			// clockwise.
			wheel.transform.Rotate(new Vector3(0, 0, -(velocity / wheel.transform.localScale.x) ));
		}
	}

	//called by MouseInput when level designer changes value inside ui
	public void changeSpeed(float newspeed){
		velocity = newspeed;
		// Setting velocity alone would not change the effector.
		surfeff.speed = velocity; //update surface effector
	}
}
