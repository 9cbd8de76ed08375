/*
 * Plays a death scene. It pools one inactive instance of each hit particle prefab, then shows the
 * hits in order with matching sounds and sets the enemy and kris animators to their end poses.
 * After that it opens the game-over panel. While the stored "firstDie" is 0, it credits 100 to
 * "Total Money", and the first Restart or MainMenu press shows firstDieUI instead of changing
 * scene. Update polls PlayerPrefs flags to pay a 50-coin share reward and to resume a Facebook
 * share once a login it started reports success.
 */
using UnityEngine;
using System.Collections;
using Soomla.Profile;

public class death1 : MonoBehaviour {
	
	public GameObject smoke;
	public GameObject[] hits;
	public GameObject gameOverUI;
	public GameObject kris;
	public GameObject firstDieUI;
	GameObject enemy;
	public AudioClip sndGameOver;
	/// <summary>
	/// Indexed in step with hits, so it needs at least as many clips as hits has prefabs.
	/// </summary>
	public AudioClip[] sndHits;
	public AudioClip sndMoney;
	/// <summary>
	/// Holds one instance per hits prefab at the same index; Awake sizes it before PrepareHits
	/// fills it.
	/// </summary>
	GameObject[] particlePool;
	int socialSuccess;
	int loginSuccess;
	bool needToLog=false;
	/// <summary>
	/// Stays 0 until a Restart or MainMenu press stores 1. The 100-coin credit in Start repeats for
	/// every death scene loaded while it is still 0.
	/// </summary>
	int firstDie;

	void Awake () {
		// Done in Awake so kris ignores clicks from the scene's first frame.
		kris.GetComponent<kris>().CanClick(false);
		particlePool = new GameObject[hits.Length];
	}
	
	void Start () {
		gameOverUI.SetActive(false);
		firstDie = PlayerPrefs.GetInt("firstDie",0);

		if (firstDie==0){
			int tm = PlayerPrefs.GetInt("Total Money", 0);
			tm+=100;
			PlayerPrefs.SetInt("Total Money", tm);
		}
		StartCoroutine(PrepareHits());
	}

	void Update () {
		socialSuccess = PlayerPrefs.GetInt("socialSuccess",0);
		// Resetting the flag before paying makes the reward pay once per time the flag is set, not
		// once per frame.
		if (socialSuccess==1){
			PlayerPrefs.SetInt("socialSuccess", 0);
			int tm = PlayerPrefs.GetInt("Total Money");
			tm+=50;
			PlayerPrefs.SetInt("Total Money", tm);
			audio.PlayOneShot(sndMoney);
			GameObject.Find("btnShare").SetActive(false);
		}	

		// Only true after ShareFacebookVideo started a login here. A stored loginSuccess of 1 then
		// retries the share, which now takes the logged-in branch.
		if (needToLog){
			loginSuccess = PlayerPrefs.GetInt("loginSuccess",0);
			if (loginSuccess==1){
				PlayerPrefs.SetInt("loginSuccess",0);
				ShareFacebookVideo();
			}
		}
	}
	
	IEnumerator PrepareHits(){
		for (int i=0; i<hits.Length; i++ ){
			// Every pooled particle sits at the same fixed point and starts hidden, so ShowHits
			// only toggles them.
			particlePool[i] = Instantiate(hits[i], new Vector3(1.8f, -1.7f, 0), Quaternion.identity) as GameObject;
			particlePool[i].SetActive(false);
		}
		yield return StartCoroutine(ShowHits());
	}
	
	IEnumerator ShowHits(){
		yield return new WaitForSeconds(1.5f);
		GameObject smokeParticle = Instantiate(smoke, new Vector3(1.8f, -1.7f, 0), Quaternion.Euler(-270, 0, 0)) as GameObject;
		// Each hit shows for 1s. With three prefabs the panel appears 1.5 + 3 + 1 + 3 = 8.5s after
		// the coroutine starts.
		for(int i=0; i<particlePool.Length; i++){
			audio.PlayOneShot(sndHits[i]);
			particlePool[i].SetActive(true);
			yield return new WaitForSeconds(1f);
			particlePool[i].SetActive(false);
		}
		// The first hit replays as the final blow, so hits and sndHits must not be empty.
		audio.PlayOneShot(sndHits[0]);
		particlePool[0].SetActive(true);
		enemy = GameObject.Find("Enemy");
		enemy.GetComponent<Animator>().SetBool("happy", true);
		kris.transform.GetChild(0).GetComponent<Animator>().SetBool("defeated", true);
		yield return new WaitForSeconds(1f);		
		particlePool[0].SetActive(false);
		smokeParticle.SetActive(false);
		yield return new WaitForSeconds(3f);
		ShowUI();
	}
	
	void ShowUI(){
		gameOverUI.SetActive(true);
		audio.PlayOneShot(sndGameOver);
	}
	
	public void Restart(){
		// On a first death this swaps to firstDieUI and stores the flag, so the next press loads
		// the game scene.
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
				// The bare catch keeps a failed post from stopping the scene; only this log line
				// records it.
				Debug.Log("Facebook Posting Error");
			}
		}
		else {
			// Arms needToLog and stores shareOnLogin and network so Update can finish the share
			// after the login.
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
