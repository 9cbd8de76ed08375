using UnityEngine;
using System.Collections;
using Soomla.Profile;

public class mainMenu : MonoBehaviour{
	public GameObject menu;
	public GameObject exit;
	public GameObject disclaimer;
	public GameObject thanks;
	private bool isExit;
	private bool showInstructions;
	private int init;
	private GameObject characters;
	private GameObject logo;

	// Use this for initialization
	void Start () {
		//agregamos una pref para saber si es la primera vez que viene y ahi le mostramos el mensaje
		init = PlayerPrefs.GetInt("init",0);
		// The disclaimer shows whenever init is 0. Only a Back button that sets init to 1 skips
		// it.
		if (init == 0){
			disclaimer.SetActive(true);
		}


		//chequeamos las soomlas
		bool success = GetComponent<socialSharing>().ShowState ();
		// Profile is initialized only when ShowState reports failure. Errors are logged and the
		// menu carries on.
		if (!success){
			try{
				SoomlaProfile.Initialize();
			}catch{
				Debug.Log ("Error Initializing");
			}
		}

		//ocultamos el dialogo de salir
		exit.SetActive(false);

		//iniciamos el menu
		StartCoroutine(StartMenu());

		// Keeps the screen from dimming while the game is open.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		CheckFirstTime();
		CheckNewUnlocks();
		// Reset right after reading, so the next visit shows the disclaimer unless a Back button
		// sets init to 1 again.
		PlayerPrefs.SetInt("init",0);
	}

	/// <summary>
	/// Characters start at scale 0, the menu at x 5 and the logo at y 6.5, then they animate in.
	/// </summary>
	IEnumerator StartMenu(){
		//ocultamos los personajes y ponemos el logo y los botones afuera
		characters = GameObject.Find("Characters");
		characters.transform.localScale = new Vector3(0,0,0);
		menu.transform.position = new Vector3(5,menu.transform.position.y,menu.transform.position.z);
		logo = GameObject.Find("Logo");
		logo.transform.position = new Vector3(logo.transform.position.x,6.5f,logo.transform.position.z);

		//si todavía no vio el disclaimer esperamos
		if (init == 0){
			disclaimer.MoveBy(new Vector3(0,-11,0),1f,3f);
			// Gives the disclaimer 3.5 s before the menu appears, against 0.2 s otherwise.
			yield return new WaitForSeconds(3.5f);
		}else{
			//caso contrario solo un momento
			yield return new WaitForSeconds(0.2f);
		}
		
		//ahora arrancamos
		characters.ScaleTo(new Vector3(1,1,1),0.5f,0);
		
		//movemos los botones
		menu.transform.GetChild(4).gameObject.MoveTo(new Vector3(1.5f,menu.transform.GetChild(4).transform.position.y,menu.transform.GetChild(0).transform.position.z),0.5f,0.5f);
		// The last argument grows by 0.15 per button (0.5, 0.65, 0.8, 0.95), so buttons 0 to 3
		// arrive one after another.
		menu.transform.GetChild(0).gameObject.MoveTo(new Vector3(-0.47f,menu.transform.GetChild(0).transform.position.y,menu.transform.GetChild(0).transform.position.z),0.5f,0.5f);
		menu.transform.GetChild(1).gameObject.MoveTo(new Vector3(-0.47f,menu.transform.GetChild(1).transform.position.y,menu.transform.GetChild(0).transform.position.z),0.5f,.65f);
		menu.transform.GetChild(2).gameObject.MoveTo(new Vector3(-0.47f,menu.transform.GetChild(2).transform.position.y,menu.transform.GetChild(0).transform.position.z),0.5f,.8f);
		menu.transform.GetChild(3).gameObject.MoveTo(new Vector3(-0.47f,menu.transform.GetChild(3).transform.position.y,menu.transform.GetChild(0).transform.position.z),0.5f,0.95f);
		logo.MoveTo(new Vector3(logo.transform.position.x,2.52f,logo.transform.position.z),0.5f,0);
	}

	void CheckFirstTime (){
		// A missing key reads 0, so Play sends the player to the instructions until firstTime is
		// set.
		int firstTime = PlayerPrefs.GetInt("firstTime");
		if (firstTime == 0){
			showInstructions = true;
		}
	}

	void CheckNewUnlocks (){
		int newUnlock = PlayerPrefs.GetInt("newUnlock");
		if (newUnlock == 0){
			// GameObject.Find sees only active objects, so btnAtention must start active for this
			// to hide it.
			GameObject.Find("btnAtention").gameObject.SetActive(false);
		}
	}
	
	// Update is called once per frame
	void Update () {
		//chequeamos si tocamos la tecla "Back" del celu
		if (Input.GetKeyDown(KeyCode.Escape) && !isExit){
			ShowExit();
		}
	}

	//ahora botones
	public void Play (){
		if (showInstructions){
			Application.LoadLevel("instructions");
		}else{
			Application.LoadLevel("game");
		}
	}
	
	public void Store (){
		Application.LoadLevel("store");
	}

	public void Missions (){
		Application.LoadLevel("missions");
	}
	
	public void Instructions (){
		Application.LoadLevel("instructions");
	}
	
	public void Unlocks (){
		Application.LoadLevel("unlocks");
	}
	
	public void Team (){
		Application.LoadLevel("team");
	}

	public void Config (){
		Application.LoadLevel("config");
	}

	public void ShowExit (){
		isExit = true;
		menu.SetActive(false);
		exit.SetActive(true);
	}
	
	public void CancelExit (){
		isExit = false;
		menu.SetActive(true);
		exit.SetActive(false);
	}
	
	public void Exit (){
		Application.Quit();
	}

	public void HideThanks (){
		thanks.MoveTo(new Vector3(0,7,0),1,0);
	}

	public void OnDestroy () {
		Debug.Log ("closing");
		PlayerPrefs.SetInt("init",0);
	}

}
