using UnityEngine;

public class penguin : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		// Setting the name drops Unity's "(Clone)" suffix, so lookups by "Penguin" match.
		name = "Penguin";
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
