using UnityEngine;

/// <summary>
/// Ghost spawned by kris.GhostPower as the player's child. kris destroys it when the flight time
/// ends.
/// </summary>
public class nestor : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Fade runs once, 2 seconds after spawning.
		Invoke ("Fade",2);
	}

	public void Fade (){
	}
}
