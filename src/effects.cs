/*
 * Draws its particles on the "Effects" sorting layer and destroys itself once the tk2dCamera is
 * over distance units further right.
 */
using UnityEngine;

public class effects : MonoBehaviour {
	GameObject mainCam;
	public int distance = 9;
	void Start () {
		particleSystem.renderer.sortingLayerName = "Effects";
		mainCam = GameObject.Find("tk2dCamera");
	}
	void Update () {
		if (mainCam.transform.position.x - transform.position.x > distance){
			Destroy(gameObject);
		}
	}
}
