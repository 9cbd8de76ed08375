/*
 * Entry button: GetUnlock asks unlocksManager to open entry index, but only once Unlock has
 * cleared locked.
 */
using UnityEngine; 

public class unlock : MonoBehaviour {

    public int index;
	private bool locked = true;
	
	public void GetUnlock () {
		if(!locked)
        	GameObject.Find("sceneManager").GetComponent<unlocksManager>().WatchVideo(index);
    }
	public void Unlock () {
		locked = false;
	}
}
