/*
 * Background car that drives across the camera view and, once off screen, replaces itself with a
 * fresh copy. Start parents it to the camera, picks sprite car1 to car{vehicleQuantity} and a
 * random direction.
 */
using UnityEngine;

public class vehicle : MonoBehaviour {

	public int vehicleQuantity;
	public float speed;
	
	private Vector3 newPosition;
	private bool canCreate = true;

	private void Start(){
		name = "Vehicle";
		transform.parent = GameObject.Find("tk2dCamera").transform;
		GetComponent<tk2dSprite>().SetSprite("car"+Random.Range(1, vehicleQuantity + 1));
		
		// Half the time it drives right at 1 to 3 units per second from 9 left of the camera,
		// flipped; otherwise it drives left at that speed from its spawn x.
		if(Random.Range(0, 2) == 0){
			speed = Random.Range(1f, 3f);
			transform.position = new Vector3(transform.parent.position.x - 9f, transform.position.y, transform.position.z);
			GetComponent<tk2dBaseSprite>().FlipX = true;
		}else{
			GetComponent<tk2dBaseSprite>().FlipX = false;
			speed = Random.Range(-3f, -1f);
		}
	}

	private void Update(){
		newPosition = new Vector3(transform.position.x + Time.deltaTime * speed, transform.position.y, transform.position.z);
		transform.position = newPosition;
		
		// The copy spawns 9 right of the camera and reruns Start, so it picks a new car, speed and
		// direction; canCreate stops this object from spawning more than one copy.
		if(transform.localPosition.x < -9f && canCreate && speed < 0){
			canCreate = false;
			Instantiate(gameObject, new Vector3(transform.parent.position.x + 9f, transform.position.y, transform.position.z), Quaternion.identity);
			Destroy(gameObject);
		}
		
		if(transform.localPosition.x > 10f && canCreate && speed > 0){
			canCreate = false;
			Instantiate(gameObject, new Vector3(transform.parent.position.x + 9f, transform.position.y, transform.position.z), Quaternion.identity);
			Destroy(gameObject);
		}
	}
}
