using UnityEngine;

/// <summary>
/// Pickup read by the player through its name.
/// </summary>
public class money : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Setting the name drops Unity's "(Clone)" suffix, so the player's "Money" check matches.
		name = "Money";
	}

	public void Deactivate (){
		gameObject.SetActive (false);
	}

}
