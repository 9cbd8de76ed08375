using UnityEngine;

public class nestorHell : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Moves right 3 units per second in local space and is destroyed at world x 15.
		transform.Translate(Vector3.right * 3 * Time.deltaTime);
		if (transform.position.x >= 15){
			Destroy(gameObject);
		}
	}
}
