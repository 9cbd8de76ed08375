/*
 * Plays a scripted death scene. After a fall sound and one spoken line in a bubble, a party starts
 * (dancing, explosion, extra characters and music), and the game-over panel follows. While the
 * stored "firstDie" is 0, Start credits 100 to "Total Money", and the first Restart or MainMenu
 * press shows firstDieUI instead of leaving. Update polls PlayerPrefs flags to pay a 50-coin share
 * reward and to resume a Facebook share after a login started by ShareFacebookVideo.
 */
using UnityEngine;
using System.Collections;
using Soomla.Profile;
public class death2 : MonoBehaviour {
	public GameObject ball;
	public GameObject devil;
	public GameObject nestor;
	public GameObject bubble;
	/// <summary>
	/// StartParty reads indexes 0 and 1, so at least two clips are needed.
	/// </summary>
	public AudioClip[] dialog;
	public AudioClip fall;
	public AudioClip music;
	public AudioClip explosion;
	public GameObject gameOverUI;
	public GameObject firstDieUI;
	public GameObject voiceManager;
	public AudioClip sndGameOver;
	public AudioClip sndMoney;
	GameObject bubbleText;
	GameObject chaveta;
	int socialSuccess;
	int loginSuccess;
	bool needToLog=false;
	int firstDie;

	void Start () {
		bubbleText = bubble.transform.GetChild(0).gameObject;
		// Looked up by scene name, so an object called "chaveta" must exist or StartParty fails at
		// its first use.
		chaveta = GameObject.Find("chaveta");
		
		firstDie = PlayerPrefs.GetInt("firstDie",0);
		
		// Repeats on every load of this scene until a first-death button press stores 1.
		if (firstDie==0){
			int tm = PlayerPrefs.GetInt("Total Money", 0);
			tm+=100;
			PlayerPrefs.SetInt("Total Money", tm);
		}
		StartCoroutine(StartParty());
	}
	
	void Update () {
		// Clearing the flag before paying keeps the 50 coins from being added again on the next
		// frame.
		socialSuccess = PlayerPrefs.GetInt("socialSuccess",0);
		if (socialSuccess==1){
			PlayerPrefs.SetInt("socialSuccess", 0);
			int tm = PlayerPrefs.GetInt("Total Money");
			tm+=50;
			PlayerPrefs.SetInt("Total Money", tm);
			audio.PlayOneShot(sndMoney);
			GameObject.Find("btnShare").SetActive(false);
		}

		// Set only by ShareFacebookVideo's login branch. A stored loginSuccess of 1 re-enters the
		// share, which then posts.
		if (needToLog){
			loginSuccess = PlayerPrefs.GetInt("loginSuccess",0);
			if (loginSuccess==1){
				PlayerPrefs.SetInt("loginSuccess",0);
				ShareFacebookVideo();
			}
		}	
	}
	
	/// <summary>
	/// The timeline runs 3 + 9 + 1 + 3 + 5 = 21s from scene start to the game-over panel.
	/// </summary>
	IEnumerator StartParty(){
		audio.PlayOneShot(fall);
		yield return new WaitForSeconds(3f);
		voiceManager.audio.PlayOneShot(dialog[0]);
		chaveta.GetComponent<Animator>().SetBool("talk", true);
		bubble.SetActive(true);
		// The text is set after the bubble is activated, on its first child's tk2dTextMesh.
		bubbleText.GetComponent<tk2dTextMesh>().text = "¡Al fin llegó, mi Reina! ¡La estábamos esperando! Nestor, ¡ven pa'quí!\n¡Que comience la fiesta mientras esperamos a Fidel!";
		yield return new WaitForSeconds(9f);
		chaveta.GetComponent<Animator>().SetBool("dance", true);
		GameObject.Find("kris").GetComponent<Animator>().SetBool("dance", true);
		audio.PlayOneShot(explosion);
		devil.SetActive(true);
		ball.SetActive(true);
		nestor.SetActive(true);
		bubble.SetActive(false);
		// Starts this object's AudioSource clip; the later PlayOneShot calls on voiceManager play
		// over it.
		this.GetComponent<AudioSource>().Play();
		yield return new WaitForSeconds(1f);
		voiceManager.audio.PlayOneShot(dialog[1]);
		yield return new WaitForSeconds(3f);
		voiceManager.audio.PlayOneShot(dialog[1]);
		yield return new WaitForSeconds(5f);
		gameOverUI.SetActive(true);
		voiceManager.audio.PlayOneShot(sndGameOver);
	}
	
	public void Restart(){
		// A first death swaps panels and stores "firstDie" = 1, so the second press loads the game
		// scene.
		if (firstDie == 0){
			gameOverUI.SetActive(false);			
			firstDieUI.SetActive(true);			
			PlayerPrefs.SetInt("firstDie", 1);
			firstDie = 1;
		}
		else {
			Application.LoadLevel("game");
		}
		
	}
	
	public void MainMenu(){
		if (firstDie == 0){
			gameOverUI.SetActive(false);
			firstDieUI.SetActive(true);
			PlayerPrefs.SetInt("firstDie", 1);
			firstDie = 1;
		}
		else {
			Application.LoadLevel("main");
		}
	}

	public void ShareFacebookVideo(){
		if(SoomlaProfile.IsLoggedIn(Provider.FACEBOOK)){
			try {
				SoomlaProfile.UpdateStory(
				Provider.FACEBOOK,
				"No, no es Fátima. Lanota desentrañó los negociados de la Reina Krisis y el pueblo la llevó al lugar donde debe estar. ¿Habrá lugar en la cárcel para todos los secuaces?", 
				"Krisis: Reina de Argenzuela", 
				"Juego para Celular", 
				"",
				"http://www.mobile-game.example",
				"http://www.studio.example/share/image.png");
			}
			catch{
				Debug.Log("Facebook Posting Error");
			}
		}
		else {
			// Arms needToLog and stores shareOnLogin and network before calling Login, so Update
			// can finish the post once login reports success.
			needToLog = true;
			PlayerPrefs.SetInt("shareOnLogin", 1);
			PlayerPrefs.SetInt("network",1);
			
			try {
				SoomlaProfile.Login(Provider.FACEBOOK);
			}
			catch{
				Debug.Log("Facebook Login Error");
			}
		}
	}
	
	public void Store(){
		Application.LoadLevel("store");
	}
}
