using UnityEngine;

/// <summary>
/// Death effect. It spins about z at speed degrees per second.
/// </summary>
public class krisisDead : MonoBehaviour {

	public int speed;

	// Use this for initialization
	void Start () {
		name = "KrisisDead";
	}
	
	// Update is called once per frame
	void Update () {
		transform.Rotate (0,0, Time.deltaTime*speed);
	}
}
