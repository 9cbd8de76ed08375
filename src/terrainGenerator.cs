/*
 * Builds an endless side-scrolling level ahead of the object this script sits on. Start fills
 * fixed pools of ten road, street, enemy and money objects and places the opening scenery, then
 * Update lays one new column, 11.5 units ahead, every 2.5 units this object advances. CreateRoad
 * rolls gap or road, height and pickups, and ActivateRoad reuses an inactive road piece whose
 * sprite depends on the previous piece, tracked through lastRoadPooled, gapRoad, upRoad and
 * gapCount. Timers add enemies[2], briefcases and vultures, and the public power methods set
 * counters that later spawns use up.
 */
using UnityEngine; 

public class terrainGenerator : MonoBehaviour {
	
	/// <summary>
	/// Paired by index: the six clouds Start places use cloudsX[i] with cloudsY[i].
	/// </summary>
	private float[] cloudsY = new float[]{3f, 2.3f, 1.2f, 1f, 0.5f, -0.4f};
	private float[] cloudsX = new float[]{4.72f, 3.18f, -2.3f, -4.4f, 3.47f, -4.76f};

	public GameObject roadPiece;
	public GameObject streetPiece;
	public GameObject building;
	public GameObject money;
	public GameObject[] enemies;
	public GameObject[] monuments;
	public GameObject cloud;
	public GameObject vehicle;
	public GameObject briefcase;

	
	/// <summary>
	/// terrainPos holds the y of height 0 (-2.52, the higher row) and height 1 (-4, the lower row);
	/// moneyPos and vulturePos hold the coin and vulture heights.
	/// </summary>
	private float[] moneyPos;
	private float[] terrainPos;
	private float[] vulturePos;
	/// <summary>
	/// x of the last column laid; it advances in fixed 2.5 steps, not to the current x.
	/// </summary>
	private float lastPosition;
	/// <summary>
	/// Consecutive gap columns since the last placed road piece.
	/// </summary>
	private int gapCount;
	private float time;
	private GameObject mainCam;
	private int poolLength = 10;
	private bool spawnPower = true;
	/// <summary>
	/// frozen and kills count how many upcoming spawns still get the freeze or kill effect.
	/// </summary>
	private int frozen;
	private int kills;
	
	private GameObject lanota;
	private GameObject createdEnemy;
	private GameObject[] streetPool;
	private GameObject[] roadPool;
	private GameObject[] enemyPool;
	private GameObject[] moneyPool;
	/// <summary>
	/// gapRoad is true after a gap column, upRoad after a height-0 piece; lastRoadPooled indexes
	/// the last placed road piece.
	/// </summary>
	private bool gapRoad;
	private bool upRoad;
	private int lastRoadPooled;
	private int monumentId;
	private float lanotaTime;
	
	
	// Use this for initialization
	private void Awake () {
		moneyPos = new float[3];
		moneyPos[0] = 1.6f;
		moneyPos[1] = 0f;
		moneyPos[2] = -1.6f;

		terrainPos = new float[2];
		terrainPos[0] = -2.52f;
		terrainPos[1] = -4f;	

		vulturePos = new float[2];
		vulturePos[0] = 2.6f;
		vulturePos[1] = 0.6f;

		time = 0f;
		frozen = 0;

		roadPool = new GameObject[poolLength];
		streetPool = new GameObject[poolLength];
		enemyPool = new GameObject[poolLength];		
		moneyPool = new GameObject[poolLength];
	}

	// Use this for initialization
	private void Start () {
		mainCam = GameObject.Find("tk2dCamera");
		lastPosition = transform.position.x;
		gapCount = 0;
		CreateStart();
	}
	
	private void Update () {
		time += Time.deltaTime;

		// At most one column per frame: with lastPosition 5 and x 7.6, one column is laid and
		// lastPosition becomes 7.5, so a larger jump is caught up over later frames.
		if(lastPosition + 2.5f <= transform.position.x) {
			lastPosition += 2.5f;
			CreateRoad();
		}

		lanotaTime+=Time.deltaTime;

		// Every 30 seconds enemies[2] appears 7.5 right of and 4.6 above the camera.
		if(lanotaTime >= 30f){
			lanotaTime = 0f;
			lanota = Instantiate(enemies[2], new Vector3(mainCam.transform.position.x + 7.5f, mainCam.transform.position.y + 4.6f, 0f), Quaternion.identity) as GameObject;

			lanota.transform.position = new Vector2(mainCam.transform.position.x + 7.5f, mainCam.transform.position.y + 4.6f);
		}
		
		// Opens in the first second of each 120-second cycle after the first minute (120-121 s,
		// 240-241 s); spawnPower allows one briefcase per window and is re-armed once time % 120
		// passes 1.
		if(time > 60f && time % 120f < 1f && spawnPower == true) {
			spawnPower = false;
			Instantiate(briefcase, new Vector3(transform.position.x + 13f, 1.35f, 0f), Quaternion.identity);
		}
		
		if(time % 120f > 1f) {
			spawnPower = true;
		}

	}
	
	/// <summary>
	/// Relies on the pools Awake allocated; road pieces go 2.5 apart from x -6, street pieces 3.1
	/// apart from x -6.26, and enemies and coins wait inactive for reuse.
	/// </summary>
	private void CreateStart(){
		for(int i = 0; i < poolLength; ++i) {
			Vector3 posRoad = new Vector3(-6f + (i * 2.5f), -4f, 0f);
			roadPool[i] = Instantiate(roadPiece, posRoad, Quaternion.identity) as GameObject;
			
			Vector3 posStreet = new Vector3(-6.26f + (i * 3.1f), -4f, 0f);
			streetPool[i] = Instantiate(streetPiece, posStreet, Quaternion.identity) as GameObject;
			
			enemyPool[i] = Instantiate(enemies[0], new Vector3(lastPosition + 11.5f, -2.08f, -1f), Quaternion.identity) as GameObject;
			enemyPool[i].SetActive(false);
			
			moneyPool[i] = Instantiate(money, new Vector3(lastPosition + 11.5f, 0f, -1f), Quaternion.identity) as GameObject;
			moneyPool[i].SetActive(false);
		}
		
		Instantiate(vehicle, new Vector3(9f, -3.75f, 0f), Quaternion.identity);
		
		GameObject buildingObj = Instantiate(building, new Vector3(0f, -1.82f, 0f), Quaternion.identity) as GameObject;
		buildingObj.transform.parent = mainCam.transform;
		

		// monumentId is still 0 here, so the first monument appears; CreateMonument spawns the
		// later ones.
		GameObject monumentObj = Instantiate(monuments[monumentId], new Vector3(1f, -3.7f, 0f), Quaternion.identity) as GameObject;
		monumentObj.GetComponent<monument>().SetCam(mainCam);
		
		for(int i = 0; i < 6; i++)
			Instantiate(cloud, new Vector3(cloudsX[i], cloudsY[i], 0f), Quaternion.identity);
	}
	
	private void CreateRoad(){
		// Integer Random.Range excludes its upper bound: 0 (one chance in four) makes a gap
		// column, 1 to 3 a road column.
		int isGap = Random.Range(0, 4);
		
		if(isGap > 0){
			// Values 0 to 8 collapse to height 0 (one chance in nine) or height 1; after two or
			// more gaps height 1 is forced.
			int heightRoad = Random.Range(0, 9);
			
			if(gapCount >= 2)
				heightRoad = 1;
			
			if(heightRoad > 0)
				heightRoad = 1;
			
			ActivateRoad(heightRoad);
			
			// Only height-1 pieces get extras: one in three an enemy, otherwise money half the
			// time, so money one in three overall.
			if(heightRoad > 0) {
				int isCreate = Random.Range (0,3);
				
				if(isCreate == 0) {
					ActivateEnemy();
				} else {
					int isCreateMoney = Random.Range(0, 2);
					if(isCreateMoney == 0) {
						ActivateMoney();
					}
				}
			}
		}else {
			// On the first gap after road, the last piece's sprite is swapped for an edge variant;
			// later gaps in the same run skip this.
			if(!gapRoad){
				if(roadPool[lastRoadPooled].GetComponent<tk2dSprite>().CurrentSprite.name == "road")
					roadPool[lastRoadPooled].GetComponent<tk2dSprite>().SetSprite("roadBorderR");
				
				if(roadPool[lastRoadPooled].GetComponent<tk2dSprite>().CurrentSprite.name == "roadBorderL")
					roadPool[lastRoadPooled].GetComponent<tk2dSprite>().SetSprite("roadBorder");
				
				if(roadPool[lastRoadPooled].GetComponent<tk2dSprite>().CurrentSprite.name == "roadUp")
					roadPool[lastRoadPooled].GetComponent<tk2dSprite>().SetSprite("roadDownUpGap");
				
				if(roadPool[lastRoadPooled].GetComponent<tk2dSprite>().CurrentSprite.name == "roadUpR")
					roadPool[lastRoadPooled].GetComponent<tk2dSprite>().SetSprite("roadUpUpGap");
				
				if(roadPool[lastRoadPooled].GetComponent<tk2dSprite>().CurrentSprite.name == "roadUpR")
					roadPool[lastRoadPooled].GetComponent<tk2dSprite>().SetSprite("roadUpUpGap");
				
				if(roadPool[lastRoadPooled].GetComponent<tk2dSprite>().CurrentSprite.name == "roadGapUpDown")
					roadPool[lastRoadPooled].GetComponent<tk2dSprite>().SetSprite("roadBorder");
			}
			
			gapRoad = true;
			
			// At most three gaps in a row: gapCount goes 0, 1, 2, 3, and the fourth gap roll
			// places a height-1 block, which ActivateRoad uses to reset gapCount.
			if(gapCount > 2){
				Debug.Log("Creado un Bloque");
				ActivateRoad(1);
			}
			else
				gapCount++;
		}

		// From 60 s a vulture has one chance in 20 per column at vulturePos[0]; past 120 s one in
		// ten at either height.
		if(time >= 60f) {
			int rVulture;
			
			int vPosition;
			if(time > 120f)
			{
				rVulture = Random.Range(0, 10);
				vPosition = Random.Range(0, 2);
			}
			else
			{
				rVulture = Random.Range(0, 20);
				vPosition = 0;
			}
			
			
			if(rVulture < 1) {
				createdEnemy = Instantiate(enemies[1], new Vector2(lastPosition + 11.5f, vulturePos[vPosition]), Quaternion.identity) as GameObject;

				// Pending kills also mark vultures; the spawn that uses the last one tells the
				// Delira object to exit.
				if(kills > 0) {
					kills--;
					createdEnemy.GetComponent<vulture>().Killed();
					
					if(kills == 0) {
						GameObject delira = GameObject.Find("Delira");
						delira.GetComponent<delira>().Exit();
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Reuses the first inactive road piece; if all ten are active nothing is placed and the column
	/// state is left unchanged.
	/// </summary>
	private void ActivateRoad(int height){
		for(int i=0; i<poolLength; i++){
			if(!roadPool[i].activeInHierarchy){
				roadPool[i].SetActive(true);
				roadPool[i].transform.position = new Vector2(lastPosition + 11.5f, terrainPos[height]);
				
				// After a gap, height 1 gets roadBorderL and height 0 roadGapUpDown; a first
				// height-0 piece gets roadUp; another height-0 piece reshapes the previous one and
				// becomes roadUpR; other height-1 pieces get road.
				if(gapRoad){
					if(height == 1)
						roadPool[i].GetComponent<tk2dSprite>().SetSprite("roadBorderL");
					else
						roadPool[i].GetComponent<tk2dSprite>().SetSprite("roadGapUpDown");
				}
				else if(upRoad == false && height == 0)
					roadPool[i].GetComponent<tk2dSprite>().SetSprite("roadUp");
				else if(upRoad == true && height == 0){
					// If the previous piece has none of the three checked names, the new piece
					// keeps the sprite it already had.
					if(roadPool[lastRoadPooled].GetComponent<tk2dSprite>().CurrentSprite.name == "roadUpR"){
						roadPool[lastRoadPooled].GetComponent<tk2dSprite>().SetSprite("road");
						roadPool[i].GetComponent<tk2dSprite>().SetSprite("roadUpR");
					}
					
					else if(roadPool[lastRoadPooled].GetComponent<tk2dSprite>().CurrentSprite.name == "roadUp"){
						roadPool[lastRoadPooled].GetComponent<tk2dSprite>().SetSprite("roadUpL");
						roadPool[i].GetComponent<tk2dSprite>().SetSprite("roadUpR");
					}
					
					else if(roadPool[lastRoadPooled].GetComponent<tk2dSprite>().CurrentSprite.name == "roadGapUpDown"){
						roadPool[lastRoadPooled].GetComponent<tk2dSprite>().SetSprite("roadGapUpUp");
						roadPool[i].GetComponent<tk2dSprite>().SetSprite("roadUpR");
					}
				}
				else
					roadPool[i].GetComponent<tk2dSprite>().SetSprite("road");
				
				// CreateRoad and the next ActivateRoad call read these values.
				lastRoadPooled = i;
				gapCount = 0;
				gapRoad = false;
				
				if(height == 0)
					upRoad = true;
				else
					upRoad = false;
				
				break;
			}
		}
	}
	
	/// <summary>
	/// Places the first inactive pooled enemy at the new column, keeping its own y; each spawn uses
	/// one pending freeze and one pending kill, and the spawn that uses the last kill calls
	/// KillDelira.
	/// </summary>
	private void ActivateEnemy() {
		for(int i=0; i<poolLength; i++){
			if(!enemyPool[i].activeInHierarchy){
				enemyPool[i].SetActive(true);
				enemyPool[i].transform.position = new Vector3(lastPosition + 11.5f, enemyPool[i].transform.position.y, enemyPool[i].transform.position.z);
				
				if(frozen > 0) {
					frozen--;
					
					enemyPool[i].GetComponent<enemy>().Freeze();
				}
				
				if(kills > 0) {
					kills--;
					
					enemyPool[i].GetComponent<enemy>().Killed();

					if(kills == 0) {
						enemyPool[i].GetComponent<enemy>().KillDelira();
					}
				}
				
				break;
			}
		}
	}
	
	/// <summary>
	/// Places the first inactive coin at the new column, on one of the three moneyPos rows picked
	/// at random.
	/// </summary>
	private void ActivateMoney() {
		for(int i=0; i<poolLength; i++){
			if(!moneyPool[i].activeInHierarchy){
				int rPosition = Random.Range(0, 3);
				
				moneyPool[i].SetActive(true);
				moneyPool[i].transform.position = new Vector3(lastPosition + 11.5f, moneyPos[rPosition], moneyPool[i].transform.position.z);
				
				break;
			}
		}
	}
	
	/// <summary>
	/// Freezes the next seven pooled enemy spawns; vultures do not read this counter.
	/// </summary>
	public void FrozenPower() {
		frozen = 7;
	}
	
	/// <summary>
	/// Marks the next five spawns as killed, with pooled enemies and vultures sharing the count.
	/// </summary>
	public void KillPower() {
		kills = 5;
	}

	/// <summary>
	/// Clears pending kills without the Delira exit call made when kills run out during spawning.
	/// </summary>
	public void Unkill(){
		kills = 0;
	}
	
	public void Reborn(){
		frozen = 0;
		kills = 0;
	}
	
	/// <summary>
	/// Each call advances to the next monument and spawns it 15 units ahead; once past the array
	/// end, further calls spawn nothing.
	/// </summary>
	public void CreateMonument() {
		monumentId++;
		
		if(monumentId < monuments.Length) {
			GameObject monumentObj = Instantiate(monuments[monumentId], new Vector3(transform.position.x + 15f, -3.7f, 0), Quaternion.identity) as GameObject;
			monumentObj.GetComponent<monument>().SetCam(mainCam);
		}
	}
}
