/*
 * Slides the object along world x at speed units per second, whatever the frame rate; a negative
 * speed moves it left.
 */
using UnityEngine;

public class move : MonoBehaviour {

	public float speed;
	Vector3 newPosition;

	// Update is called once per frame
	void Update () {
		newPosition = new Vector3 (transform.position.x + Time.deltaTime*speed,transform.position.y,transform.position.z);
		transform.position = newPosition;
	}

	public void SetSpeed (float value){
		speed = value;
	}
}
