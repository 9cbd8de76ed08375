/*
 * Runs one play session: it counts the money collected in a run, spends stored power charges,
 * shows mission progress on the pause and game-over panels, and leads to the death, win or main
 * scenes. Progress that outlives a run (banked money, power charges, death and unlock flags,
 * completed missions, ad counter) is kept in PlayerPrefs, read in Awake and Start and written back
 * as events happen. Gameplay scripts report through the public Add, Subs, Kill and GameOver
 * methods, and UI buttons call the power, pause, revive and restart methods. Time.timeScale is 0
 * while paused or on the game-over panel and is set back before any wait or scene load.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using System.Collections;

public class gameManager : MonoBehaviour {

	public GameObject mainCharacter;
	public AudioClip fall;
	public AudioClip noLife;
	public AudioClip[] sndNestor;
	public AudioClip sndDelira;
	public AudioClip sndJustice;
	public AudioClip sndPenguin;
	public GameObject penguin;
	public GameObject snow;
	public GameObject justiceScale;
	public GameObject delira;
	public GameObject gameUI;
	public GameObject pause;
	public GameObject gameOverUI;
	bool isDelira=false;
	bool isFrozen=false;
	bool isGameOver=false;
	/// <summary>
	/// Blocks a second ghost, frozen or kill power while one is active; PenguinEnter, Revive and
	/// PowerOn clear it.
	/// </summary>
	bool isPower=false;
	bool isPaused=false;
	public static bool clickedVulture=false;
	int money=0;
	public int startMoney=3;
	GameObject moneyUI;
	int totalMoney=0;
	public float ghostTime=10;
	GameObject powerHolder, mainCam, terrainGenerator, kris,mySnow,penguinChar,deliraChar;
	float curScale;
	/// <summary>
	/// Indexed by mission number: -1 means not yet completed, 1 means completed, with
	/// totalMissions+1 entries.
	/// </summary>
	int[] missions;
	int totalMissions=33;
	/// <summary>
	/// Mission numbers shown in the three rows, or -1 for an empty slot.
	/// </summary>
	int[] curMissions=new int[3];
	string[] missionsTitles;
	int bribed=0;
	int totalBribed=0;
	int killedNis=0;
	int killedLanota;
	/// <summary>
	/// Tracks whether powerHolder is raised, so RefreshPowers tweens it only when the state flips
	/// and moves never stack.
	/// </summary>
	bool isHolder=true;
	/// <summary>
	/// Uses of each power in this run, by the index passed to SubsPower: 0 justice, 1 ghost, 2
	/// frozen, 3 kill.
	/// </summary>
	int[] allPowers=new int[4];
	/// <summary>
	/// Running total of money banked at game overs; CheckMissions receives it as its totalMoney
	/// argument.
	/// </summary>
	int safeMoney;
	private int[] missionsCompleted;
	/// <summary>
	/// Set by Revive, so the next game over hides the reborn button and a run can be revived once.
	/// </summary>
	bool hasDie=false;
	bool vipPlayer=false;
	bool gameCompleted;
	int gamesWithoutAds;
	
	// Use this for initialization
	void Awake () {
		moneyUI=GameObject.Find("moneyValue");
		totalMoney=PlayerPrefs.GetInt("Total Money");
		mainCam=GameObject.Find("tk2dCamera");
		terrainGenerator=GameObject.Find("terrain");
		kris=GameObject.Find("Kris");
		powerHolder=GameObject.Find("powerHolder");
		PlayerPrefs.SetInt("init",1);
		int vipActivate=PlayerPrefs.GetInt("VIPPlayer",0);
		if(vipActivate>0){
			vipPlayer=true;
		}
		// If reading the saved missions or titles throws, every mission is reset to -1, saved, and
		// the main scene is reloaded.
		try {
	            missions= PlayerPrefsX.GetIntArray("missionsCompleted",-1,totalMissions+1);
				missionsTitles=GetComponent<missions>().GetTitles();
				SetMissions();
	        } catch {
	            missions = new int[totalMissions+1];
				for(int i=0;i<totalMissions+1;i++){
					missions[i]=-1;
				}
	            PlayerPrefsX.SetIntArray("missionsCompleted", missions);
				Application.LoadLevel("main");
	        }
	}
	
	void Start () {
		money=startMoney;
		gameOverUI.SetActive(false);
		pause.SetActive(false);
		moneyUI.GetComponent<tk2dTextMesh>().text=money.ToString();
		// Per-run counters start at zero; totalBribed is read back from PlayerPrefs.
		killedLanota=killedNis=bribed=0;
		allPowers=new int[4];
		totalBribed=PlayerPrefs.GetInt("totalBribed");
		hasDie=false;
		if(!vipPlayer){
			Advertisement.Initialize("YOUR_GAME_ID", false);
			int[] unlocks=PlayerPrefsX.GetIntArray("unlocks",0,20);
			// When slot 5 of the saved unlocks is 1, the character gets the widow sprites, and
			// Revive repeats this for the new character.
			if(unlocks[5]==1){
				gameCompleted=true;
				Widow();
			}
			gamesWithoutAds=PlayerPrefs.GetInt("gamesWithoutAds",0);
			gamesWithoutAds++;
			PlayerPrefs.SetInt("gamesWithoutAds",gamesWithoutAds);
			Debug.Log("Games Without Ads: "+gamesWithoutAds);
			// The ad shows once the counter reaches 5. WatchVideo also resets the counter.
			if((Advertisement.isReady() && gamesWithoutAds>=5)){
				try{
					ShowOptions options = new ShowOptions();
		        	options.pause = true;
		        	Advertisement.Show(null, options);
					// The counter is cleared only if Show returns without throwing, so a failed
					// show is retried on a later run.
					PlayerPrefs.SetInt("gamesWithoutAds",0);
				}catch{}
			}
		}else{
			// VIP players skip ads, always get the widow sprites and start with all charges
			// refilled by VipPowers.
			Widow();
			VipPowers();
		}
		// Runs after VipPowers so the buttons and holder match the refilled counts.
		RefreshPowers();
		
	}
	
	public void GameOver(int deathType){
		SetGameUI(false);
		// Types 1 to 4 pick a sound, and any other value plays the fall sound.
		switch(deathType){
		case 1:
			audio.PlayOneShot(noLife);
			break;
		case 2:
			audio.PlayOneShot(fall);
			break;
		case 3:
			audio.PlayOneShot(noLife);
			break;
		case 4:
			audio.PlayOneShot(noLife);
			break;
		default:
			audio.PlayOneShot(fall);
			break;
		}
		isGameOver=true;
		Time.timeScale=0;
		safeMoney=PlayerPrefs.GetInt("safeMoney");
		// Only a positive run total is added to both Total Money and safeMoney.
		if(money>0)
		{
			totalMoney=PlayerPrefs.GetInt("Total Money");
			totalMoney+=money;
			safeMoney+=money;
			PlayerPrefs.SetInt("Total Money",totalMoney);
			PlayerPrefs.SetInt("safeMoney",safeMoney);
		}
		CheckMissions(money,safeMoney,bribed,totalBribed,killedNis,killedLanota,allPowers);
		int deathPrefs=PlayerPrefs.GetInt("death"+deathType,0);
		// A death type already seen shows the game-over panel; the first time, it sets the death
		// and unlock flags and plays that type's scene instead. deathType indexes the 20-entry
		// unlock array.
		if(deathPrefs>0){
			gameOverUI.SetActive(true);
			if(hasDie){
				GameObject.Find("btnReborn").SetActive(false);
			}
		}else{
			PlayerPrefs.SetInt("death"+deathType,1);
			PlayerPrefs.SetInt("newUnlock",1);
			int[] unlocks=PlayerPrefsX.GetIntArray("unlocks",0,20);
			unlocks[deathType]=1;
			PlayerPrefsX.SetIntArray("unlocks",unlocks);
			StartCoroutine(LoadGOScene(deathType));
		}	
	}
	
	IEnumerator LoadGOScene(int deathType){
		// GameOver left timeScale at 0, and WaitForSeconds uses scaled time, so without this the
		// scene would never load.
		Time.timeScale=1;
		yield return new WaitForSeconds(1);
		PlayerPrefs.SetInt("death"+deathType,1);
		switch(deathType){
			case 1:
				Application.LoadLevel("death1");
				break;
			case 2:
				Application.LoadLevel("death2");
				break;
			case 3:
				Application.LoadLevel("death3");
				break;
			case 4:
				Application.LoadLevel("death4");
				break;
			
		}
	}
	
	public void Restart(){
		SetGameUI(true);
		gameOverUI.SetActive(false);
		Time.timeScale=1;
		Application.LoadLevel("game");
	}
	
	public void WatchVideo(){
		if (Advertisement.isReady())
		{
			PlayerPrefs.SetInt("gamesWithoutAds",0);
			ShowOptions options = new ShowOptions();
	        options.pause = true;
	        // Revive runs whatever the ad result, whether finished, skipped or failed.
	        options.resultCallback = result => {
	            Revive();
	        };
	        Advertisement.Show(null, options);
		}
		else
		{
			Revive();
		}
	}
	
	public void Revive(){
		if(isGameOver){
			Destroy(GameObject.Find("KrisisDead"));
			// Takes back the money GameOver added to Total Money, because the run goes on with the
			// same money.
			if(money>0)
			{
				totalMoney=PlayerPrefs.GetInt("Total Money");
				totalMoney-=money;
				PlayerPrefs.SetInt("Total Money",totalMoney);
			}
			SetGameUI(true);
			gameOverUI.SetActive(false);
			GameObject[] enemies=GameObject.FindGameObjectsWithTag("enemy");
			foreach(GameObject enemy in enemies){
				enemy.SetActive(false);
			}
			enemies=GameObject.FindGameObjectsWithTag("vulture");
			foreach(GameObject enemy in enemies){
				enemy.SetActive(false);
			}
			GameObject briefcase=GameObject.Find("briefcase");
			if(briefcase!=null){
				Destroy(briefcase);			
			}
			if(isDelira){
				Destroy(deliraChar);
				isDelira=false;
			}
			if(isFrozen){
				// Works because PenguinEnter was started by name.
				StopCoroutine("PenguinEnter");
				Destroy(penguinChar);
				Destroy(mySnow);
				isFrozen=false;
			}
			Destroy(kris);
			// The new character spawns 3 units left of the camera's x.
			float curPos=mainCam.transform.position.x-3;
			kris=Instantiate(mainCharacter,new Vector3(curPos,1f,10),Quaternion.identity) as GameObject;
			mainCam.GetComponent<cameraMovement>().Reborn();
			terrainGenerator.GetComponent<terrainGenerator>().Reborn();
			// A run revived with no money restarts at startMoney.
			if(money<=0){
				money=startMoney;				
				moneyUI.GetComponent<tk2dTextMesh>().text=money.ToString();
			}
			isGameOver=false;
			isPower=false;
			hasDie=true;
			if(gameCompleted || vipPlayer){
				Widow();
			}
		}
	}
	
	public void MainMenu(){
		Time.timeScale=1;
		Application.LoadLevel("main");
	}
	
	public void AddMoney(int characterMoney=1){
		money+=characterMoney;
		moneyUI.GetComponent<tk2dTextMesh>().text=money.ToString();
		// Two-digit amounts shift the label left; SubsMoney moves it back below 10.
		if(money>=10)
		{
			moneyUI.transform.localPosition=new Vector2(-5.37f,moneyUI.transform.localPosition.y);
		}
		if(money>=90){
			StartCoroutine(WinTheGame());
		}
		// Missions are checked at each multiple of 25, for example 25, 50 and 75.
		if((money%25)==0){
			CheckMissions(money,safeMoney,bribed,totalBribed,killedNis,killedLanota,allPowers);
		}
	}
	
	public int SubsMoney(int characterMoney=1){
		// Always takes away one and returns the new amount.
		money--;
		moneyUI.GetComponent<tk2dTextMesh>().text=money.ToString();
		if(money<10)
		{
			moneyUI.transform.localPosition=new Vector2(-5.16f,moneyUI.transform.localPosition.y);
		}
		return money;
	}
	
	public void JusticePower(){
		ButtonClicked();
		// Has no isPower guard, so it can fire while another power is active.
		SubsPower(0);
		audio.PlayOneShot(sndJustice);
		Instantiate(justiceScale,new Vector3(0,0,1),Quaternion.identity);
		GameObject.Find("tk2dCamera").GetComponent<cameraMovement>().Reborn();
	}
	public void FrozenPower(){
		ButtonClicked();
		if(isPower){
			return;
		}
		SubsPower(2);
		audio.PlayOneShot(sndPenguin);
		isPower=true;
		isFrozen=true;
		
		GameObject[] enemies=GameObject.FindGameObjectsWithTag("enemy");
		if(enemies.Length>0){
			foreach(GameObject enemy in enemies){
				enemy.GetComponent<enemy>().Freeze();
			}
		}
		terrainGenerator.GetComponent<terrainGenerator>().FrozenPower();
		// Started by string so Revive can stop it with StopCoroutine.
		StartCoroutine("PenguinEnter");
	}
	
	IEnumerator PenguinEnter(){
		mySnow=Instantiate(snow,new Vector3(0,0,1),Quaternion.identity) as GameObject;
		mySnow.transform.parent=mainCam.transform;
		mySnow.transform.localPosition=new Vector3(-11,0,-1);
		penguinChar=Instantiate(penguin,new Vector3(-5,.7f,2),Quaternion.identity) as GameObject;
		penguinChar.transform.parent=mainCam.transform;
		penguinChar.GetComponent<Animator>().SetBool("exit",false);
		// The penguin stays 10 s, plays its exit for 10 s more, then both objects are removed, 20
		// s of scaled time in all.
		yield return new WaitForSeconds(10);
		penguinChar.GetComponent<Animator>().SetBool("exit",true);
		yield return new WaitForSeconds(10);
		Destroy(penguinChar);
		Destroy(mySnow);
		isPower=false;
		isFrozen=false;
	}
	public void GhostPower(){
		ButtonClicked();
		if(isPower){
			return;
		}
		SubsPower(1);
		// Random.Range with ints excludes the upper bound, so any clip in sndNestor can play.
		int nestor=Random.Range(0,sndNestor.Length);
		audio.PlayOneShot(sndNestor[nestor]);
		isPower=true;
		kris.GetComponent<kris>().GhostPower(ghostTime);
	}
	public void KillPower(){
		ButtonClicked();
		if(isPower){
			return;
		}
		SubsPower(3);
		audio.PlayOneShot(sndDelira);
		isPower=true;
		deliraChar=Instantiate(delira,new Vector3(mainCam.transform.position.x-5.5f,0,1),Quaternion.identity) as GameObject;
		// Cleared by DeliraDie or by Revive, which also destroys deliraChar.
		isDelira=true;
		GameObject[] enemies=GameObject.FindGameObjectsWithTag("enemy");
		if(enemies.Length>0){
			foreach(GameObject enemy in enemies){
				enemy.GetComponent<enemy>().Killed();
			}
		}
		GameObject[] vultures=GameObject.FindGameObjectsWithTag("vulture");
		if(vultures.Length>0){					
			foreach(GameObject vulture in vultures){
				vulture.GetComponent<vulture>().Killed();
			}
		}
		terrainGenerator.GetComponent<terrainGenerator>().KillPower();
	}
	/// <summary>
	/// Reverses KillPower on every enemy, every vulture and the terrain.
	/// </summary>
	public void Unkill(){
		GameObject[] enemies=GameObject.FindGameObjectsWithTag("enemy");
		if(enemies.Length>0){
			foreach(GameObject enemy in enemies){
				enemy.GetComponent<enemy>().Unkill();
			}
		}
		GameObject[] vultures=GameObject.FindGameObjectsWithTag("vulture");
		if(vultures.Length>0){					
			foreach(GameObject vulture in vultures){
				vulture.GetComponent<vulture>().Unkill();
			}
		}
		terrainGenerator.GetComponent<terrainGenerator>().Unkill();
	}
	public void PowerOn(){
		isPower=false;
	}
	
	void ButtonClicked(){
		kris.GetComponent<kris>().ButtonClicked();
	}
	
	public void DeliraDie(){
		isDelira=false;
		Destroy(deliraChar);
	}
	public void Pause(){
		ButtonClicked();
		SetGameUI(false);
		// A second call while paused only hides the game UI again.
		if(!isPaused){
		CheckMissions(money,safeMoney,bribed,totalBribed,killedNis,killedLanota,allPowers);
		pause.SetActive(true);
		// Shown slots are counted as in SetMissions, so an empty slot leaves no gap in the rows.
		int missionCount=0;
		for(int i=0;i<3;i++){
			if(curMissions[i]>=0 && missions[curMissions[i]]>0){
				pause.transform.GetChild(5+missionCount).transform.GetChild(0).transform.GetChild(1).gameObject.SetActive(true);
			}
			if(curMissions[i]>=0){
				missionCount++;
			}
		}
		// The previous scale is saved so Unpause restores it rather than forcing 1.
		curScale=Time.timeScale;
		Time.timeScale=0;
		isPaused=true;
		}
	}
	void SubsPower(int power){
		int powerAmount=PlayerPrefs.GetInt("power"+power);
		powerAmount--;
		allPowers[power]++;
		PlayerPrefs.SetInt("power"+power,powerAmount);
		// Also sets a flag keyed by power and new count; for example power 2 dropping from 3 to 2
		// writes "power22" as 1.
		PlayerPrefs.SetInt("power"+power+powerAmount,1);
		RefreshPowers();
	}
	//Check if have powers available
	void RefreshPowers(){
		int countPowers=0;
		for(int i=0;i<4;i++){
			int powerAmount=PlayerPrefs.GetInt("power"+i);
			if(powerAmount<=0){
				gameUI.transform.GetChild(i).gameObject.SetActive(false);
			}else{
				gameUI.transform.GetChild(i).gameObject.SetActive(true);
				countPowers++;
			}
		}
		// With no charges left the holder slides down 2 units over 1 s, and it slides back up once
		// any charge exists.
		if(countPowers<=0){
			if(isHolder){
				powerHolder.MoveBy(new Vector3(0,-2f,0),1,0);
				isHolder=false;
			}
		}else{
			if(!isHolder){
				powerHolder.MoveBy(new Vector3(0,2,0),1,0);
				isHolder=true;
			}
		}
	}
	public void Unpause(){
		ButtonClicked();
		SetGameUI(true);
		pause.SetActive(false);
		Time.timeScale=curScale;
		isPaused=false;
	}
	public void SetGameUI(bool state){
		gameUI.SetActive(state);
	}
	//Set missions on menu
	void SetMissions(){
		int missionCount=0;
		// Slot i scans missions i, i+3, i+6 and so on, taking the first not completed. For
		// example, if 0 and 3 are done and 6 is not, slot 0 shows 6. The scan stops once k+3
		// reaches totalMissions.
		for(int i=0;i<3;i++){
			int k=i;
			bool foundMission=false;
			while(!foundMission && k<totalMissions){
				if(missions[k]<0){
					foundMission=true;
				}else{
					if(k+3<totalMissions){
						k+=3;
					}else{
						foundMission=true;
					}
				}
			}
			// If the last mission scanned is also completed, the slot is left empty.
			if(missions[k]>=0){
				k=-1;
			}
			curMissions[i]=k;
		}
		//Display
		for(int i=0;i<3;i++){
			// Rows are filled top-down, skipping empty slots, so the row index is missionCount,
			// not i.
			if(curMissions[i]>=0){
			pause.transform.GetChild(5+missionCount).transform.GetChild(0).transform.GetChild(0).GetComponent<tk2dTextMesh>().text=missionsTitles[curMissions[i]];
			gameOverUI.transform.GetChild(5+missionCount).transform.GetChild(0).transform.GetChild(0).GetComponent<tk2dTextMesh>().text=missionsTitles[curMissions[i]];
			missionCount++;
			}
		}
	}
	/// <summary>
	/// Parameters hide the fields of the same names, and GameOver passes safeMoney as totalMoney.
	/// </summary>
	void CheckMissions(int money=0,int totalMoney=0,int bribed=0,int totalBribed=0,int killedNis=0,int killedLanota=0,int[] allPowers=null){
		int missionCount=0;
		for(int i=0;i<3;i++){
			if(!(curMissions[i]<0)){
				bool missionCompleted=GetComponent<missions>().CheckMission(curMissions[i],money,totalMoney,bribed,totalBribed,killedNis,killedLanota,allPowers);
				if(missionCompleted){
					gameOverUI.transform.GetChild(5+missionCount).transform.GetChild(0).transform.GetChild(1).gameObject.SetActive(true);
					// The 50-coin reward goes to Total Money only when a mission first changes
					// from -1 to 1.
					if(missions[curMissions[i]]==-1){
						missions[curMissions[i]]=1;
						totalMoney=PlayerPrefs.GetInt("Total Money");
						totalMoney+=50;
						PlayerPrefs.SetInt("Total Money",totalMoney);
					}
					PlayerPrefsX.SetIntArray("missionsCompleted",missions);
				}
				missionCount++;
			}
		}
	}
	
	public void AddBribed(){
		bribed++;
		totalBribed++;
		// The lifetime total is saved at once, while bribed counts only this run.
		PlayerPrefs.SetInt("totalBribed",totalBribed);
	}
	public void AddKilledNis(){
		killedNis++;
	}
	public void AddPower(int power=-1){
		int powerAmount;
		// With no argument, the first power with zero charges is chosen; if all four have charges,
		// power reaches 4 and nothing is added.
		if(power==-1){
			power=0;
			powerAmount=PlayerPrefs.GetInt("power"+power);
			while(!(powerAmount==0) && power<4){
				power++;
				powerAmount=PlayerPrefs.GetInt("power"+power);
			}
		}else{
			powerAmount=PlayerPrefs.GetInt("power"+power);
		}
		// Charges are capped at 3.
		if(powerAmount<3 && power<4){
			powerAmount++;
			PlayerPrefs.SetInt("power"+power,powerAmount);
			PlayerPrefs.SetInt("power"+power+0,2);
			RefreshPowers();
		}
	}
	
	IEnumerator WinTheGame(){
		Destroy(kris);
		GetComponent<AudioSource>().Stop();
		// WaitForSeconds needs a nonzero scale for the 2 s fade to finish before the win scene
		// loads.
		Time.timeScale=1;
		GameObject.Find("fadeScreen").GetComponent<Animator>().SetBool("fade",true);
		yield return new WaitForSeconds(2);
		Application.LoadLevel("win");
	}
	
	public void Widow(){
		// Swaps head, body and both arms on the first child of the character.
		kris.transform.GetChild(0).transform.GetChild(0).GetComponent<tk2dSprite>().SetSprite("widowHead");
		kris.transform.GetChild(0).transform.GetChild(1).GetComponent<tk2dSprite>().SetSprite("widowBody");
		kris.transform.GetChild(0).transform.GetChild(2).GetComponent<tk2dSprite>().SetSprite("widowArmL");
		kris.transform.GetChild(0).transform.GetChild(3).GetComponent<tk2dSprite>().SetSprite("widowArmR");
	}
	
	/// <summary>
	/// Sets each of the four power counts to 3.
	/// </summary>
	void VipPowers(){
		for(int i=0;i<4;i++){
			for(int k=0;k<3;k++){
				PlayerPrefs.SetInt("power"+i,3);
			}
		}
	}

}
