/*
 * Drives a character parented to the camera. It jumps once each time its x passes stored trigger
 * points and destroys itself after falling below y -6. When left behind past local x -5.5, it
 * slides back to that x. On creation it renames itself "Delira" and registers with the Kris
 * object's kris component, and on destruction it notifies kris and the gameManager. The collider
 * and the fall check start 0.3s after Start, through CanDie.
 */
using UnityEngine;
using System.Collections;

public class delira : MonoBehaviour {

	public AudioClip bang;
	GameObject kris;
	bool canDie = false;
	bool mustJump;
	bool mustDoubleJump;
	float jumpPos;
	float doubleJumpPos;
	int jumpType;
	Vector2 jumpForce;
	Vector2 doubleJumpForce;
	bool reposition;

	void Awake () {
		// Parenting to the camera makes localPosition camera-relative, which the -5.5 checks rely
		// on.
		transform.parent = GameObject.Find("tk2dCamera").transform;
		canDie = false;
	}

	void Start () {
		this.name = "Delira";
		kris = GameObject.Find("Kris");
		kris.GetComponent<kris>().DeliraPresent(gameObject);
		Invoke("CanDie",0.3f);
	}
		
	void Update () {
		// Each jump flag is cleared when it fires, so a trigger set by SetJump fires at most once.
		if (transform.position.x >= jumpPos && mustJump){
			mustJump = false;
			Jump(0);
		}
		
		if (transform.position.x >= doubleJumpPos && mustDoubleJump){
			mustDoubleJump = false;
			Jump(1);
		}

		if (canDie){
			if (transform.position.y<-6){
				Destroy(gameObject);
			}
		}
		
		if (reposition){
			// Moves right at 0.5 units per second; from local x -6 it takes about 1s to reach
			// -5.5, then snaps there.
			if (transform.localPosition.x < -5.5){
				transform.Translate(Vector3.right * Time.deltaTime*0.5f);
			}
			else {
				transform.localPosition = new Vector3 (-5.5f, transform.localPosition.y, transform.localPosition.z);
				reposition = false;
			}
		}
	}
	
	public void Shoot(){
		StartCoroutine(Bang());
	}

	IEnumerator Bang(){
		audio.PlayOneShot(bang);
		// The path is child 0, then its child 3, then that child's child 0; the shot shows for
		// 1.7s.
		GameObject colt = transform.GetChild(0).transform.GetChild(3).gameObject.transform.GetChild(0).gameObject;
		colt.SetActive(true);
		yield return new WaitForSeconds(1.7f);
		colt.SetActive(false);		
	}

	public void Exit(){
		StartCoroutine(DeliraExit());
	}
	
	IEnumerator DeliraExit(){
		transform.GetChild(0).GetComponent<Animator>().SetBool("exit",true);
		yield return new WaitForSeconds(2f);
		Destroy(gameObject);
	}

	void OnDestroy(){
		if (kris){
			kris.GetComponent<kris>().DeliraExit();
		}
		// The gameManager may also be gone on scene unload.
		GameObject gm = GameObject.Find("gameManager");
		if (gm){
			gm.GetComponent<gameManager>().PowerOn();
			gm.GetComponent<gameManager>().Unkill();
			gm.GetComponent<gameManager>().DeliraDie();
		}
	}

	public void SetJump(Vector2 jump, int type, float jumpX){
		// Type 0 arms the single jump; any other value arms the double jump.
		if (type == 0) {
			jumpPos = jumpX;
			jumpForce = jump;
			mustJump = true;
		} else {
			doubleJumpPos = jumpX;
			doubleJumpForce = jump;
			mustDoubleJump = true;
		}
	}

	void Jump(int type){
		if(type==0){
			transform.GetChild(0).GetComponent<Animator>().SetBool("isJumping",true);
			rigidbody2D.AddForce(jumpForce);
		}
		if(type==1){
			transform.GetChild(0).GetComponent<Animator>().SetBool("isDoubleJumping",true);
			rigidbody2D.AddForce(doubleJumpForce);
		}
	}

	void CanDie(){
		canDie = true;
		GetComponent<BoxCollider2D>().enabled = true;
	}

	void OnCollisionEnter2D(Collision2D col) {
		// Landing on the object named "Road" clears both jump animation flags.
		if (col.gameObject.name == "Road"){
			transform.GetChild(0).GetComponent<Animator>().SetBool("isJumping",false);
			transform.GetChild(0).GetComponent<Animator>().SetBool("isDoubleJumping",false);
		}
	}

	void OnCollisionExit2D(Collision2D col) {
		// Leaving any collider while behind local x -5.5 starts the slide back.
		if (transform.localPosition.x < -5.5){
			reposition = true;
		}
	}
}
