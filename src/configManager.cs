/*
 * Menu buttons: ResetGame wipes every stored preference and reseeds the start values, including
 * 100 Total Money; BackToMenu loads main.
 */
using UnityEngine;

public class configManager : MonoBehaviour {
    private void Start () {
        PlayerPrefs.SetInt("init", 1);
    }
    public void ResetGame () {
		PlayerPrefs.DeleteAll();
		PlayerPrefs.SetInt("lastFacebook",-1);
		PlayerPrefs.SetInt("lastTwitter",-1);
		PlayerPrefs.SetInt("Total Money",100);
		PlayerPrefs.SetInt("firstTime", 0);
    }
    
    public void BackToMenu () {
        Application.LoadLevel("main");
    }
}
