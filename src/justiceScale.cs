using UnityEngine;

public class justiceScale : MonoBehaviour {
	// Use this for initialization
	void Start () {
		// Parented to the camera so it stays fixed on screen.
		this.transform.parent = GameObject.Find("tk2dCamera").transform;
		this.transform.localPosition = new Vector3(0,0,1);
	}
	
	// Update is called once per frame
	void Update () {
	}
}
