/*
 * Gives an enemy a random outfit each time it is enabled and tracks the frozen, killed and bribed
 * states that outside calls set. Killed only raises a flag and looks up the camera and the Delira
 * object. Update then waits until the enemy is inside a window around the camera, spawns the prize
 * and effect, and disables the enemy. OnDisable restores the child renderers so the next enable
 * starts from the default look. Deactivate is the other way out and leaves ice behind when the
 * enemy is frozen.
 */
using UnityEngine;

public class enemy : MonoBehaviour {

	public GameObject killedPrize;
	public GameObject killedEffect;
	public GameObject ice;

	private bool isFrozen;
	private bool isKilled;
	private bool deliraKiller;

	public int heads = 1;
	public int bodies = 1;
	public int pants = 1;
	public int shoes = 1;
	private int myHead;
	private int myBody;
	private int myPants;
	private int myShoes;

	private bool canHurt = true;

	private GameObject mainCam;
	private GameObject delira;

	// Use this for initialization
	void Start () {
		this.name = "Enemy";
	}

	void OnEnable()
	{
		isFrozen = false;
		isKilled = false;
		canHurt = true;
		deliraKiller = false;

		// Random.Range with ints excludes the upper bound, so heads = 3 gives 1, 2 or 3. One pants
		// number is shared by the hip and both legs so they match.
		myHead = Random.Range(1, heads + 1);
		myBody = Random.Range(1, bodies + 1);
		myPants = Random.Range(1, pants + 1);
		myShoes = Random.Range(1, shoes + 1);

		// Child indices are fixed slots: 0 and 1 are the normal and happy heads, 3 is the body
		// with the hip under it, and 6 and 7 are the legs with a shoe under each.
		transform.GetChild(0).gameObject.GetComponent<tk2dSprite>().SetSprite("head" + myHead);
		transform.GetChild(1).gameObject.GetComponent<tk2dSprite>().SetSprite("headHappy" + myHead);

		transform.GetChild(3).gameObject.GetComponent<tk2dSprite>().SetSprite("body" + myBody);
		transform.GetChild(3).gameObject.transform.GetChild(0).gameObject.GetComponent<tk2dSprite>().SetSprite("hip" + myPants);

		transform.GetChild(6).gameObject.GetComponent<tk2dSprite>().SetSprite("legR" + myPants);
		transform.GetChild(6).gameObject.transform.GetChild(0).gameObject.GetComponent<tk2dSprite>().SetSprite("shoe" + myShoes);

		transform.GetChild(7).gameObject.GetComponent<tk2dSprite>().SetSprite("legL" + myPants);
		transform.GetChild(7).gameObject.transform.GetChild(0).gameObject.GetComponent<tk2dSprite>().SetSprite("shoe" + myShoes);
	}

	void OnDisable()
	{
		// The happy head, child 2 and child 8 end up hidden, and every other renderer is shown
		// again.
		transform.GetChild(0).gameObject.GetComponent<MeshRenderer>().enabled = true;
		transform.GetChild(1).gameObject.GetComponent<MeshRenderer>().enabled = false;
		transform.GetChild(2).gameObject.GetComponent<MeshRenderer>().enabled = false;

		transform.GetChild(3).gameObject.GetComponent<MeshRenderer>().enabled = true;
        transform.GetChild(4).gameObject.GetComponent<MeshRenderer>().enabled = true;
        transform.GetChild(5).gameObject.GetComponent<MeshRenderer>().enabled = true;

		transform.GetChild(6).gameObject.GetComponent<MeshRenderer>().enabled = true;
		transform.GetChild(6).gameObject.transform.GetChild(0).gameObject.GetComponent<MeshRenderer>().enabled = true;

		transform.GetChild(7).gameObject.GetComponent<MeshRenderer>().enabled = true;
		transform.GetChild(7).gameObject.transform.GetChild(0).gameObject.GetComponent<MeshRenderer>().enabled = true;

		transform.GetChild(8).gameObject.GetComponent<MeshRenderer>().enabled = false;
	}

	// Update is called once per frame
	void Update () {
		if (isKilled)
		{
			// The enemy resolves only while its x is in (-1, 3] relative to the camera. With the
			// camera at x 10, an enemy at 12 resolves and one at 14 keeps waiting.
			if (this.transform.position.x - mainCam.transform.position.x <= 3f)
			{
				if (this.transform.position.x - mainCam.transform.position.x > -1f)
				{
					if (delira != null)
					{
						delira.GetComponent<delira>().Shoot();
					}

					Instantiate(killedPrize, this.transform.position, Quaternion.identity);
					Instantiate(killedEffect, this.transform.position, Quaternion.identity);
					gameObject.SetActive(false);

					// This still runs after SetActive(false), because deactivating does not stop
					// the rest of this Update call.
					if (deliraKiller)
					{
						GameObject.Find("gameManager").GetComponent<gameManager>().PowerOn();
						delira.GetComponent<delira>().Exit();
					}
				}
			}
		}
	}

	public void Freeze()
	{
		isFrozen = true;
		gameObject.GetComponent<Animator>().SetBool("frozen", true);
	}

	public void Killed()
	{
		// mainCam and delira are looked up here, so Update has them whenever isKilled is true.
		isKilled = true;
		mainCam = GameObject.Find("tk2dCamera");
		delira = GameObject.Find("Delira");
	}

	public void Unkill()
	{
		isKilled = false;
	}

	public string EnemyState()
	{
		string state = "Default";

		// Frozen is the only non-default state reported, so killed or bribed enemies still read as
		// Default.
		if (isFrozen)
		{
			state = "Frozen";
		}

		return state;
	}

	public void Deactivate()
	{
		if (isFrozen)
		{
			// z is forced to 0, so the ice appears on that plane whatever the enemy's depth.
			Instantiate(ice, new Vector3(this.transform.position.x, this.transform.position.y, 0f), Quaternion.identity);
		}

		gameObject.SetActive(false);
	}

	public bool GetCanHurt()
	{
		return canHurt;
	}

	public void Bribe()
	{
		canHurt = false;
		gameObject.GetComponent<Animator>().SetBool("happy", true);
	}

	public void KillDelira()
	{
		deliraKiller = true;
	}
}
