/*
 * Plays a two-speaker ending dialogue in one speech bubble. For each line, StartDialog flips the
 * bubble toward the speaker, tints the text, sets it and plays the matching clip, and the
 * game-over panel opens at the end. While the stored "firstDie" is 0, Start credits 100 to "Total
 * Money", and the first Restart or MainMenu press shows firstDieUI instead of leaving. Update
 * polls PlayerPrefs flags to pay a 50-coin share reward and to finish a Facebook share that had to
 * log in first.
 */
using UnityEngine;
using System.Collections;
using Soomla.Profile;

public class death3 : MonoBehaviour {
	/// <summary>
	/// The Vector4 converts implicitly to Color: full red and blue with 0.7 green gives a pink tint
	/// for one speaker, while clrNisman is plain white.
	/// </summary>
	Color clrKrisis = new Vector4(1f,0.7f,1f,1f);
	Color clrNisman = new Vector4(1f,1f,1f,1f);
	GameObject bubbleText;
	GameObject nisman;
	public GameObject bubble;
	/// <summary>
	/// StartDialog plays indexes 0 to 3, so four clips are needed.
	/// </summary>
	public AudioClip[] dialog;
	public AudioClip sndGameOver;
	public AudioClip sndMoney;
	public GameObject gameOverUI;
	public GameObject firstDieUI;
	int socialSuccess;
	int loginSuccess;
	bool needToLog=false;
	int firstDie;

	void Start () {
		bubbleText = bubble.transform.GetChild(0).gameObject;
		// Kept hidden so the first line can be prepared before it appears after 1s.
		bubble.SetActive(false);
		// Found by scene name; StartDialog drives its "talk" animator flag.
		nisman = GameObject.Find("Nisman");
		
		firstDie = PlayerPrefs.GetInt("firstDie",0);

		if (firstDie==0){
			int tm = PlayerPrefs.GetInt("Total Money", 0);
			tm+=100;
			PlayerPrefs.SetInt("Total Money", tm);
		}
		// The dialogue takes 1 + 4 + 6 + 4 + 15.5 = 30.5s before the panel shows.
		StartCoroutine(StartDialog());
	}
	
	void Update () {
		socialSuccess = PlayerPrefs.GetInt("socialSuccess",0);
		// Clearing the flag before paying makes each set flag pay 50 coins once.
		if (socialSuccess==1){
			PlayerPrefs.SetInt("socialSuccess", 0);
			int tm = PlayerPrefs.GetInt("Total Money");
			tm+=50;
			PlayerPrefs.SetInt("Total Money", tm);
			audio.PlayOneShot(sndMoney);
			GameObject.Find("btnShare").SetActive(false);
		}	

		// Only armed by ShareFacebookVideo's login branch; a stored loginSuccess of 1 retries the
		// share.
		if (needToLog){
			loginSuccess = PlayerPrefs.GetInt("loginSuccess",0);
			if (loginSuccess==1){
				PlayerPrefs.SetInt("loginSuccess",0);
				ShareFacebookVideo();
			}
		}
	}
	
	public void Restart(){
		// The first press after a first death swaps to firstDieUI and stores 1; later presses load
		// the scene.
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
		// FlipX true with the pink tint marks clrKrisis lines, and FlipX false with white marks
		// nisman lines.
		bubble.GetComponent<tk2dSlicedSprite>().FlipX = true;
		bubbleText.GetComponent<tk2dTextMesh>().color = clrKrisis;
		bubbleText.GetComponent<tk2dTextMesh>().text = "¿Cómo lo lograste? ¡Si tenía todo arreglado!";
		yield return new WaitForSeconds(1f);
		bubble.SetActive(true);
		audio.PlayOneShot(dialog[0]);
		yield return new WaitForSeconds(4f);
		bubble.GetComponent<tk2dSlicedSprite>().FlipX = false;
		bubbleText.GetComponent<tk2dTextMesh>().color = clrNisman;
		bubbleText.GetComponent<tk2dTextMesh>().text = "No pudiste 'suicidarme'. Las balas eran hechas en Tierra del Fuego \n y se desintegraron al instante.";
		audio.PlayOneShot(dialog[1]);
		// The talk flag stays on only while that speaker's line is shown and is cleared before the
		// next line.
		nisman.GetComponent<Animator>().SetBool("talk",true);
		yield return new WaitForSeconds(6f);
		nisman.GetComponent<Animator>().SetBool("talk",false);
		audio.PlayOneShot(dialog[2]);
		bubble.GetComponent<tk2dSlicedSprite>().FlipX = true;
		bubbleText.GetComponent<tk2dTextMesh>().color = clrKrisis;
		bubbleText.GetComponent<tk2dTextMesh>().text = "¿Y mi juez? ¿No escondió las pruebas?";
		yield return new WaitForSeconds(4f);
		audio.PlayOneShot(dialog[3]);
		bubble.GetComponent<tk2dSlicedSprite>().FlipX = false;
		bubbleText.GetComponent<tk2dTextMesh>().color = clrNisman;
		// The last line spans four rows, so the text is moved down to local y -0.18 and the bubble
		// grows to 1250 by 260.
		bubbleText.transform.localPosition = new Vector2(bubbleText.transform.localPosition.x, -0.18f);
		bubble.GetComponent<tk2dSlicedSprite>().dimensions = new Vector2(1250, 260);
		bubbleText.GetComponent<tk2dTextMesh>().text = "Las escondió muuuy profundo. Pero le hicieron revisión de cavidades \ny aparecieron todas las pruebas; la declaración jurada de Lázaro; \nlas cuentas de Seychelles y Belice y la nave espacial de Carlos Saúl\ncon la estratósfera y todo.";
		nisman.GetComponent<Animator>().SetBool("talk",true);
		yield return new WaitForSeconds(15.5f);

		nisman.GetComponent<Animator>().SetBool("talk",false);
		bubble.SetActive(false);
		audio.PlayOneShot(sndGameOver);
		gameOverUI.SetActive(true);
	}

	public void ShareFacebookVideo(){
		// When already logged in, it posts the fixed story at once; any exception is only logged.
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
			// Stores shareOnLogin and network and arms needToLog, so Update re-calls this method
			// when loginSuccess becomes 1.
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
