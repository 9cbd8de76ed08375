/*
 * Plays a single-line ending. After 1s it shows a speech bubble and starts this object's audio
 * clip, and 9s later it hides the bubble and opens the game-over panel. While the stored
 * "firstDie" is 0, Start credits 100 to "Total Money", and the first Restart or MainMenu press
 * shows firstDieUI instead of leaving. Update polls PlayerPrefs flags to pay a 50-coin share
 * reward and to complete a Facebook share once login succeeds.
 */
using UnityEngine;
using System.Collections;
using Soomla.Profile;

public class death4 : MonoBehaviour {
	public GameObject gameOverUI;
	public GameObject bubble;
	public AudioClip sndGameOver;
	public AudioClip sndMoney;
	public GameObject firstDieUI;
	int socialSuccess;
	int loginSuccess;
	bool needToLog=false;
	int firstDie;

	void Start () {
		firstDie = PlayerPrefs.GetInt("firstDie",0);
		
		if (firstDie==0){
			int tm = PlayerPrefs.GetInt("Total Money", 0);
			tm+=100;
			PlayerPrefs.SetInt("Total Money", tm);
		}
		StartCoroutine(StartDialog());
	}
	
	void Update () {
		socialSuccess = PlayerPrefs.GetInt("socialSuccess",0);
		// Clearing the flag first limits the reward to one payment per time it is set.
		if (socialSuccess==1){
			PlayerPrefs.SetInt("socialSuccess", 0);
			int tm = PlayerPrefs.GetInt("Total Money");
			tm+=50;
			PlayerPrefs.SetInt("Total Money", tm);
			audio.PlayOneShot(sndMoney);
			GameObject.Find("btnShare").SetActive(false);
		}

		// True only after this scene's share had to log in; a stored loginSuccess of 1 triggers
		// the retry.
		if (needToLog){
			loginSuccess = PlayerPrefs.GetInt("loginSuccess",0);
			if (loginSuccess==1){
				PlayerPrefs.SetInt("loginSuccess",0);
				ShareFacebookVideo();
			}
		}
	}
	
	public void Restart(){
		// The first press after a first death only swaps panels and stores 1, so the second press
		// loads.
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
	
	IEnumerator StartDialog(){
		yield return new WaitForSeconds(1f);
		bubble.SetActive(true);
		// The text lives on the bubble's first child and is set right after the bubble is
		// activated.
		bubble.transform.GetChild(0).gameObject.GetComponent<tk2dTextMesh>().text = "Te mandé en cana y encima tengo riñón nuevo.  Bo@#$$da, ¡no me\npara nadie! Ahora... no sé qué mie#$$da voy a hacer con Fátima...";
		GetComponent<AudioSource>().Play();
		yield return new WaitForSeconds(9f);
		bubble.SetActive(false);
		audio.PlayOneShot(sndGameOver);
		gameOverUI.SetActive(true);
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
			// Arms needToLog and stores shareOnLogin and network so the post can complete after
			// Login.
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
