/*
 * Runs a timed intro scene and then loads "game". Awake forces the first entry of the "unlocks"
 * array to 1 and sets the "newUnlock" flag. StartDialog changes the speech bubble text on fixed
 * delays, then starts StartRiot running alongside it, plays the crowd audio and a one-shot sound,
 * and shows a last line. StartRiot makes seven enemies angry and then has them run. StartGame
 * skips straight to "game".
 */
using UnityEngine;
using System.Collections;

public class introManager : MonoBehaviour {

	public AudioClip sndKrisisGo;
	public GameObject bubble;

	private GameObject enemies;
	
	void Awake () {
		
		int[] charUnlock = PlayerPrefsX.GetIntArray("unlocks", 0, 20);
		charUnlock[0] = 1;
		PlayerPrefsX.SetIntArray("unlocks", charUnlock);
		PlayerPrefs.SetInt("newUnlock", 1);
	}

	void Start () {
		enemies = GameObject.Find("Enemies");
		StartCoroutine(StartDialog());
	}

	IEnumerator StartRiot(){
		GameObject enemies = GameObject.Find("Enemies");
		// Uses children 0 to 6 of "Enemies", one per second, so that object needs at least seven
		// children.
		for(int i = 0; i < 7; i++){
			enemies.transform.GetChild(i).GetComponent<Animator>().SetBool("isAngry", true);
			yield return new WaitForSeconds(1);
		}
		yield return new WaitForSeconds(4);
		GameObject.Find("krisis").GetComponent<Animator>().SetBool("run", true);
		yield return new WaitForSeconds(1);
		bubble.transform.parent.gameObject.SetActive(false);
		for(int i = 0; i < 7; i++){
			enemies.transform.GetChild(i).GetComponent<Animator>().SetBool("run", true);
			enemies.transform.GetChild(i).GetComponent<enemyIntro>().Run();
		}
	}

	IEnumerator StartDialog(){
		bubble.GetComponent<tk2dTextMesh>().color = new Color(1,0.7f,1,1);
		bubble.GetComponent<tk2dTextMesh>().text = "Argenzuelos y argenzuelas, los convoqué porque... porque...\nporque quería decirles que, a partir de hoy, vamos a implementar el\nImpuesto Nacional Aéreo.";
		yield return new WaitForSeconds(15);
		bubble.GetComponent<tk2dTextMesh>().text = "No, no, no, no. No me vengan con que no tienen aviones. \nNadie habló de aviones. Es Impuesto Nacional A-É-REO.";
		yield return new WaitForSeconds(11);
		bubble.GetComponent<tk2dTextMesh>().text = "¿Ustedes respiran de tubos de oxígeno? No. \nTodos y todas respiran aire del ES-TA-DO. Y ya es tiempo de que \nparemos con esas avivadas oligarcas de robarle al Estado.";
		yield return new WaitForSeconds(12);
		// Timed from here, StartRiot makes krisis run at 11s (7×1 + 4) and hides the bubble's
		// parent at 12s. This coroutine plays crowd audio at 1s, shows the last line at 5s and
		// loads "game" at 15s, so that line shows only from 5s to 12s.
		StartCoroutine(StartRiot());
		yield return new WaitForSeconds(1);
		enemies.GetComponent<AudioSource>().Play();
		yield return new WaitForSeconds(4);
		audio.PlayOneShot(sndKrisisGo);
		bubble.GetComponent<tk2dTextMesh>().text = "Se pudrió todo... ¿dónde habrá dejado el helicóptero Fernando? \n¡Mejor me voy corriendo!";
		yield return new WaitForSeconds(10);
		Application.LoadLevel("game");
	}
	
	public void StartGame(){
		Application.LoadLevel("game");
	}
}
