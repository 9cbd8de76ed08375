using UnityEngine;

public class offScreen : MonoBehaviour {
	private GameObject mainCam;
	public int distance = 9;

	// Use this for initialization
	void Start () {
		mainCam = GameObject.Find("tk2dCamera");
	}
	
	// Update is called once per frame
	void Update () {
		//me apago cuando pasamos un poco de la pantalla
		if (mainCam.transform.position.x - transform.position.x > distance){
			gameObject.SetActive(false);
		}
	}
}
