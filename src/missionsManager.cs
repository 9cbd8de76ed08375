using UnityEngine;

public class missionsManager : MonoBehaviour {
	public GameObject missionPrefab;
	private GameObject content;
	private GameObject panel;
	private GameObject btnBack;
	/// <summary>
	/// Must equal the mission count in missions. The 34th title slot is not shown.
	/// </summary>
	private int missionsNumber = 33;
	
	// Use this for initialization
	void Awake () {
		//setiamos GameObjects
		content = GameObject.Find ("Content");
		panel = GameObject.Find ("Panel");
		btnBack = GameObject.Find ("btnBack");
		
		//ocultamos cosas e iniciamos el scale
		panel.transform.localScale = new Vector3(0,0,0);
		panel.ScaleTo(new Vector3(1,1,1),0.5f,0);
		btnBack.transform.position = new Vector3(-9,btnBack.transform.position.y,btnBack.transform.position.z);
		btnBack.MoveTo(new Vector3(-6.37f,btnBack.transform.position.y,btnBack.transform.position.z),0.5f,0.5f);
	}
	
	void Start () {
		ShowMissions();
	}
	
	void ShowMissions () {
		//instanciamos las misiones
		string[] thisMissions = GetComponent<missions>().GetTitles();
		for (int i=0; i < missionsNumber; i++){
			// Rows are stacked 1 unit apart from y 2.4, so mission 32 sits at y -29.6.
			GameObject myMission = Instantiate(missionPrefab,new Vector3(-4.56f,2.4f-1.0f*i,-1f),Quaternion.identity) as GameObject;
			myMission.transform.parent = content.transform;//lo ponemos de hijo del content que tiene el scrollview
			myMission.transform.GetChild(0).gameObject.transform.GetChild(0).gameObject.GetComponent<tk2dTextMesh>().text = thisMissions[i];
			
			
			
			//prendemos si estan completadas
			int [] allMissions = PlayerPrefsX.GetIntArray("missionsCompleted",-1,34);
			
			// The check mark shows only for stored values above 0, so both the -1 default and 0
			// stay unmarked.
			if (allMissions[i] > 0){
				myMission.transform.GetChild(0).gameObject.transform.GetChild(1).gameObject.SetActive(true);
			}
		}
		
		//iniciamos el scale
		content.transform.localScale = new Vector3(0,0,0);
		content.ScaleTo(new Vector3(1,1,1),1,0.5f);
	}
	
	public void Back (){
		// init 1 makes the main menu skip the disclaimer.
		PlayerPrefs.SetInt("init",1);
		Application.LoadLevel("main");
	}
	
	public void Reset (){
		// -1 is "not done" in every slot that gameManager and missions read.
		int [] emptyMissions = new int[missionsNumber+1];
		for (int i=0; i < emptyMissions.Length; i++){
			emptyMissions[i] = -1;
		}
		PlayerPrefsX.SetIntArray("missionsCompleted", emptyMissions);
	}
}
