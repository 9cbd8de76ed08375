using UnityEngine;

/// <summary>
/// On tk2dCamera. Scrolls the camera right at speed units per second and raises Time.timeScale
/// by acceleration times itself per second of play, so a stopped time (0) stays stopped.
/// </summary>
public class cameraMovement : MonoBehaviour {
	public float speed = 3;
	public float acceleration = 0.005f;

	// Use this for initialization
	void Start () {
		// A new run starts at normal speed, whatever the last scene left.
		Reborn();
	}
	
	// Update is called once per frame
	void Update () {
		transform.Translate(Vector3.right * speed * Time.deltaTime);
		Time.timeScale += acceleration * Time.deltaTime;
	}

	public void Reborn (){
		Time.timeScale = 1;
	}
}
