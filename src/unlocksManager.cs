/*
 * Runs the unlocks screen. Awake animates the panel, back button and content into view and reads
 * the stored flags; Start sets up ads for non-VIP players and marks unlocked entries. An entry's
 * unlock component calls WatchVideo, which shows an ad first when one is ready, and Unlock then
 * loads that entry's scene.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class unlocksManager : MonoBehaviour {

	private GameObject content;
	private GameObject panel;
	private GameObject btnBack;
	
	private bool vipPlayer;

	private void Awake () {
		content = GameObject.Find ("Content");
        panel = GameObject.Find ("Panel");
        btnBack = GameObject.Find ("btnBack");
        
        panel.transform.localScale = new Vector3(0f, 0f, 0f);
        iTweenExtensions.ScaleTo(panel, new Vector3(1f,1f,1f), 0.5f, 0f);
        btnBack.transform.position = new Vector3(-9f, btnBack.transform.position.y, btnBack.transform.position.z);
        iTweenExtensions.MoveTo(btnBack, new Vector3(-6.37f, btnBack.transform.position.y, btnBack.transform.position.z), 0.5f, 0.5f);
        content.transform.localScale = new Vector3(0f, 0f, 0f);
        iTweenExtensions.ScaleTo(content, new Vector3(1f,1f,1f), 1f, 0.5f);
		
		// Clears the newUnlock flag that the win scene sets.
		PlayerPrefs.SetInt("newUnlock", 0);
		PlayerPrefs.SetInt("init", 1);
		
		int vip = PlayerPrefs.GetInt("VIPPlayer", 0);

		if(vip > 0)
			vipPlayer = true;
	}
	private void Start ()
	{
		if(!vipPlayer)
			Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID", false);
        ShowUnlocks();
	}
	
    private void ShowUnlocks(){
        // Only the first six values are read: child i of Content shows unlocks[i], and a value of
        // 1 lights its sprite and text and enables its button.
        int[] unlocks =  PlayerPrefsX.GetIntArray("unlocks", 0, 20);
        for(int i=0; i<6; i++)
            if(unlocks[i] == 1){
                content.transform.GetChild(i).transform.GetChild(0).GetComponent<tk2dSlicedSprite>().SetSprite("panelPowerUps");
                content.transform.GetChild(i).transform.GetChild(1).GetComponent<tk2dTextMesh>().color = new Vector4(1f, 1f, 1f, 1f);
				content.transform.GetChild(i).GetComponent<unlock>().Unlock();
            }
        
    }
	
	public void Back ()
	{
		Application.LoadLevel("main");
	}

	public void WatchVideo(int unlockIndex)
	{
		// Whatever the ad's result, the entry opens after it; VIP players, or a moment with no
		// ready ad, open it at once. Showing an ad also resets gamesWithoutAds to 0.
		if (Advertisement.isReady(null) && !vipPlayer)
		{
			PlayerPrefs.SetInt("gamesWithoutAds",0);
			
			var options = new ShowOptions();
			options.pause = true;
			options.resultCallback = result => {
				Unlock(unlockIndex);
			};
			Advertisement.Show(null,options);

		}
		else
		{
			Unlock(unlockIndex);
		}
	}
    
	private void Unlock (int unlockIndex) {
		// Indexes 0 to 5 map to scenes; any other index does nothing.
		switch (unlockIndex) {
        case 0:
            Application.LoadLevel("intro");
            break;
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
        case 5:
            Application.LoadLevel("win");
            break;
        }
	}
}
