/*
 * Shows the disclaimer scene for 3 seconds, then loads the "main" scene.
 */
using UnityEngine;
using System.Collections;

public class disclaimerManager : MonoBehaviour {
	// Use this for initialization
	void Start () {
		StartCoroutine(WaitAndRun());
	}
	
	IEnumerator WaitAndRun(){
		yield return new WaitForSeconds(3f);
		Application.LoadLevel("main");
	}
}
