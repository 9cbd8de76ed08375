using UnityEngine;

public class lanota : MonoBehaviour {
	public GameObject killedEffect;
	public AudioClip[] sndLanota;
	private GameObject kris;

	// Use this for initialization
	void Start () {
		// Relies on the player having renamed itself "Kris" in its Start.
		kris = GameObject.Find("Kris");
		name = "Lanota";

		//tocamos un sonido, alternando cada vez
		int lanotaIndex = PlayerPrefs.GetInt("lanotaIndex",0);
		audio.PlayOneShot (sndLanota[lanotaIndex]);

		//comparamos y seteamos los prefs
		if (lanotaIndex == 0){
			lanotaIndex += 1;
		}else{
			lanotaIndex -= 1;
		}
		PlayerPrefs.SetInt ("lanotaIndex", lanotaIndex);
	}

	void OnEnabled () {
		kris = GameObject.Find("Kris");
	}

	//chequeamos si nos comimos a la lanota
	void OnMouseDown () {
		// Flags the player so this tap does not also jump. The player is gone after a game over.
		if (kris){
			kris.GetComponent<kris>().LanotaClicked();
		}
		KillMe();
	}

	// Update is called once per frame
	void Update () {
		// Removed once it passes world x -6.7.
		if (transform.position.x <= -6.7f){
			Destroy(gameObject);
		}
	}

	//ahora matamos a la lanota
	void KillMe () {
		Instantiate (killedEffect, new Vector3 (transform.position.x,transform.position.y,transform.position.z), Quaternion.identity);
		Destroy (gameObject);
	}

}
