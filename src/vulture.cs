/*
 * Flying enemy that screams once as it nears the camera and dies when clicked. Once marked by
 * Killed, it dies by itself within 2 units of the camera, leaving a killedPrize.
 */
using UnityEngine;

public class vulture : MonoBehaviour {

	public GameObject killedPrize;
	public GameObject killedEffect;
	public AudioClip[] sndNisman;
	
	private GameObject kris;
	private GameObject mainCam;
	private bool isKilled;
	private int audioIndex;
	private bool canScream = true;

	private void Start () {
		kris = GameObject.Find ("Kris");
		mainCam = GameObject.Find("tk2dCamera");
		name = "Nis";
		audioIndex = PlayerPrefs.GetInt("nismanIndex", 0);
	}

	private void Update () {
		if(isKilled)
			if(transform.position.x - mainCam.transform.position.x <= 2f) {
				Instantiate(killedPrize, transform.position, Quaternion.identity);
				KillMe();
			}
		
		// A man gotta scream...
		if(transform.position.x - mainCam.transform.position.x <= 7f && canScream){
			canScream = false;
			audio.PlayOneShot(sndNisman[audioIndex]);
			// Cycles the clip index 0, 1, 2 and stores it, so each vulture, across sessions too,
			// plays the next of the first three sndNisman clips.
			if(audioIndex < 2)
				audioIndex++;
			else
				audioIndex = 0;
			
			PlayerPrefs.SetInt("nismanIndex", audioIndex);
		}
	}
	
	private void OnMouseDown () {
		// The player is gone after a game over.
		if (kris){
			kris.GetComponent<kris>().VultureClicked();
		}
		KillMe();
	}

	public void Killed() {
		isKilled = true;
		mainCam = GameObject.Find("tk2dCamera");
	}

	public void Unkill() {
		isKilled = false;
	}
	
	private void KillMe() {
		Instantiate(killedEffect, new Vector3(transform.position.x, transform.position.y, transform.position.z), Quaternion.identity);
		Destroy(gameObject);
	}
}
