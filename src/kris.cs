/*
 * Runs the player as a child of the camera: tap to jump with one extra mid-air jump, a timed
 * flying mode, and reports pickups, bribes and game over to the gameManager component. Each Update
 * first handles the slide back to its resting spot, then checks the two fail conditions, then
 * reads the tap, then counts down flight time. Other scripts set flags through the public methods
 * so that a tap on an enemy or a button does not also jump.
 */
using UnityEngine;

public class kris : MonoBehaviour {
	public int jumpForce;
	public AudioClip sndJump;
	public AudioClip sndConvert;
	public AudioClip sndMoney;
	public AudioClip sndIce;
	public AudioClip sndVulture;
	public GameObject nestor;
	public GameObject krisisDead;
	private bool isJumping;
	private bool isDoubleJumping;
	private bool isFlying;
	private Vector2 jump;
	private Vector2 smallJump;
	private GameObject mainCam;
	private GameObject gameManager;
	private GameObject delira;
	private GameObject nestorGO;
	private bool canClick = true;
	private bool vultureClick;
	private bool isDelira;
	private bool reposition;
	private bool btnClicked;
	private int curMoney;
	private float ghostTime;
	private float jumpX;

	void Start () {
		// Nuestro inicio
		name = "Kris";
		
		jump = new Vector2(0, jumpForce);
		// jumpForce / 2 is integer division, so a force of 7 gives a small jump of 3.
		smallJump = new Vector2(0, jumpForce/2);
		mainCam = GameObject.Find("tk2dCamera");
		gameManager = GameObject.Find ("gameManager");
		// As a camera child the player scrolls with it, and localPosition x is measured from the
		// camera, where -3 is the resting spot.
		transform.parent = mainCam.transform;
		reposition = false;
	}
	
	void Update () {

		// Slides right at 0.5 units per second until local x reaches -3, then snaps to exactly -3
		// and stops.
		if (reposition){
			if (transform.localPosition.x < -3){
				transform.Translate(Vector3.right * Time.deltaTime*0.5f);
			}else{
				transform.localPosition = new Vector3(-3,transform.localPosition.y,transform.localPosition.z);
				reposition = false;
			}
		}

		//chequeamos si se alcanzo detenido la camara
		if (mainCam.transform.position.x - transform.position.x > 7){
			// Reached when camera x minus player x exceeds 7, e.g. the camera at 20 and the player
			// at 12.5.
			gameManager.GetComponent<gameManager>().GameOver(1);
			KillKris();
		}

		//chequeamos el click o toque en pantalla
		if (Input.GetKeyDown(KeyCode.Mouse0) && canClick){
			//chequeamos no estar volando todavia
			if (!vultureClick && !isFlying && !btnClicked){
				//chequeamos si estamos en la cuerva o el "segundo" salto
				if (!isJumping){
					audio.PlayOneShot (sndJump);
					transform.GetChild(0).GetComponent<Animator>().SetBool("isJumping",true);
					rigidbody2D.AddForce(jump);
					DeliraJump(jump,0,transform.position.x);
					isJumping = true;
				}else if (!isDoubleJumping){
					audio.PlayOneShot (sndJump);
					// On the second tap a player who is still rising gets only half force on top
					// of its upward speed, while a falling one gets the full jump force.
					if (rigidbody2D.velocity.y > 0){
						rigidbody2D.AddForce(smallJump);
						DeliraJump(smallJump,1,transform.position.x);
					}else{
						rigidbody2D.AddForce(jump);
						DeliraJump(jump,1,transform.position.x);
					}
					transform.GetChild(0).GetComponent<Animator>().SetBool("isDoubleJumping",true);
					isDoubleJumping = true;
				}
			}
			//chequeamos si nos comimos a la cuerva y jugamos el sonido
			if (vultureClick){
				// vultureClick is set by a tapped enemy's click handler through VultureClicked or
				// LanotaClicked, so that tap plays this sound instead of jumping.
				audio.PlayOneShot (sndVulture);
			}
		}else{
			// Cleared on any frame without a tap, so the flag only covers the frame of that click.
			vultureClick = false;
		}
		
		//chequeamos si la cuerva se escapo y nos cayo
		if (transform.position.y < -6){
			gameManager.GetComponent<gameManager>().GameOver(2);
			KillKris();
		}

		//chequeamos si estamos volando
		if (isFlying){
			//chequeamos si nos salimos de la pantalla para bajarnos
			if (transform.position.y < 0.6f){
				// While flying, the player is nudged at 4 units per second into the band between y
				// 0.6 and 0.8.
				transform.Translate(Vector3.up * Time.deltaTime * 4);
			}

			if (transform.position.y > 0.8f){
				transform.Translate(Vector3.down * Time.deltaTime * 4);
			}

			ghostTime -= Time.deltaTime;
			// When the flight time set by GhostPower runs out, gravity returns at 1.3, the nestor
			// child is destroyed and the gameManager gets PowerOn.
			if (ghostTime <= 0){
				isFlying = false;
				rigidbody2D.gravityScale = 1.3f;
				transform.GetChild(0).GetComponent<Animator>().SetBool("isFlying",false);
				//chequeamos que el nestor se desaparezca
				Destroy (nestorGO);
				gameManager.GetComponent<gameManager>().PowerOn();
			}
		}

		// Reset every frame, so a ButtonClicked call blocks a jump only in the frame it happens.
		btnClicked = false;
	}
	void OnCollisionEnter2D (Collision2D col){
		//chequeamos si tocamos el suelo
		if (col.gameObject.name == "Road"){
			// Touching the object named Road resets both jump levels, so the next tap is a first
			// jump again.
			transform.GetChild(0).GetComponent<Animator>().SetBool("isJumping",false);
			transform.GetChild(0).GetComponent<Animator>().SetBool("isDoubleJumping",false);
			isJumping = false;
			isDoubleJumping = false;
		}
	}
	void OnCollisionExit2D (Collision2D col){
		//chequeamos si los sobrepasamos
		if (transform.localPosition.x < -3){
			reposition = true;
		}
	}
	void OnTriggerEnter2D (Collider2D col){
		//chequeamos si tocamos el dinero
		if (col.gameObject.name == "Money"){
			audio.PlayOneShot (sndMoney);
			col.gameObject.GetComponent<money>().Deactivate();
			gameManager.GetComponent<gameManager>().AddMoney (1);
		}

		//chequeamos si tocamos un Nisman vivo
		if (col.gameObject.name == "Nis"){
			KillKris();
			gameManager.GetComponent<gameManager>().GameOver(3);
		}

		//chequeamos si tocamos un Lanota
		if (col.gameObject.name == "Lanota"){
			KillKris();
			gameManager.GetComponent<gameManager>().GameOver(4);
		}

		//chequeamos si tocamos un Enemigo
		if (col.gameObject.name == "Enemy" && (col.gameObject.GetComponent<enemy>().GetCanHurt())){
			if (col.gameObject.GetComponent<enemy>().EnemyState() == "Frozen"){
				audio.PlayOneShot (sndIce);
				col.gameObject.GetComponent<enemy>().Deactivate();
			}else{
				// SubsMoney returns the money left: 1 left becomes 0 and ends the game with code
				// 1, while 3 becomes 2 and the enemy is bribed.
				curMoney = gameManager.GetComponent<gameManager>().SubsMoney (1);
				if (curMoney <= 0){
					col.gameObject.GetComponent<enemy>().Bribe();
					gameManager.GetComponent<gameManager>().GameOver(1);
					KillKris();
				}else{
					audio.PlayOneShot (sndConvert);
					col.gameObject.GetComponent<enemy>().Bribe();
					gameManager.GetComponent<gameManager>().AddBribed();
				}
			}
		}

		//chequeamos si tocamos un maletin
		if (col.gameObject.name == "briefcase"){
			gameManager.GetComponent<gameManager>().AddPower(-1);
			Destroy (col.gameObject);
		}
	}

	void KillKris (){
		Instantiate (krisisDead, transform.position, Quaternion.identity);
		Destroy (gameObject);
	}

	public void VultureClicked(){
		vultureClick = true;
		gameManager.GetComponent<gameManager>().AddKilledNis();
	}
	
	public void LanotaClicked(){
		vultureClick = true;
	}

	/// <summary>
	/// Spawns nestor one unit ahead as a child, zeroes gravity and velocity, and flies for value
	/// seconds.
	/// </summary>
	public void GhostPower(float value){
		nestorGO = Instantiate(nestor, new Vector2(transform.position.x+1, transform.position.y), Quaternion.identity) as GameObject;
		nestorGO.transform.parent = gameObject.transform;
		isFlying = true;
		ghostTime = value;
		rigidbody2D.gravityScale = 0;
		rigidbody2D.velocity = new Vector2(0,0);
		transform.GetChild(0).GetComponent<Animator>().SetBool("isFlying",true);
	}

	public void DeliraPresent(GameObject deliraGO){
		delira = deliraGO;
		isDelira = true;
	}

	public void DeliraExit(){
		isDelira = false;
	}

	/// <summary>
	/// Forwards the jump only between DeliraPresent and DeliraExit, with type 0 for the first jump
	/// and 1 for the second.
	/// </summary>
	void DeliraJump(Vector2 jump, int type, float jumpX){
		if (isDelira){
			delira.GetComponent<delira>().SetJump(jump,type,jumpX);
		}
	}

	public void ButtonClicked(){
		btnClicked = !btnClicked;
	}

	public void CanClick(bool value){
		canClick = value;
	}
}
