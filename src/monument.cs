/*
 * Asks the terrain generator for another monument once, after the camera gets 11 units past this
 * one.
 */
using UnityEngine;

public class monument : MonoBehaviour {
	private GameObject mainCam;
	private bool canCreate = true;
	private int distance = 11;

	void Update (){
		if (mainCam.transform.position.x - transform.position.x > distance && canCreate){
			canCreate = false;
			GameObject.Find("terrain").GetComponent<terrainGenerator>().CreateMonument();
		}
	}

	/// <summary>
	/// Must run before the first Update, which reads mainCam.
	/// </summary>
	public void SetCam (GameObject camera){
		mainCam = camera;
	}
}
