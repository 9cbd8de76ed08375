/*
 * Dresses an intro enemy once at Start with a random outfit, using the same child slots as the
 * in-game enemy. After a delay that shrinks as startOrder grows, it sets the Animator's awake
 * flag. Run is called from outside and sends the enemy off to the right.
 */
using UnityEngine;
using System.Collections;

public class enemyIntro : MonoBehaviour {

	public GameObject killedPrize;

	public int heads = 1;
	public int bodies = 1;
	public int pants = 1;
	public int shoes = 1;
	public int startOrder = 1;
	private int myHead;
	private int myBody;
	private int myPants;
	private int myShoes;

	// Use this for initialization
	void Start () {
		this.name = "Enemy";
		
		myHead = Random.Range(1, heads + 1);
		myBody = Random.Range(1, bodies + 1);
		myPants = Random.Range(1, pants + 1);
		myShoes = Random.Range(1, shoes + 1);

		transform.GetChild(0).gameObject.GetComponent<tk2dSprite>().SetSprite("head" + myHead);
		transform.GetChild(1).gameObject.GetComponent<tk2dSprite>().SetSprite("headHappy" + myHead);

		transform.GetChild(3).gameObject.GetComponent<tk2dSprite>().SetSprite("body" + myBody);
		transform.GetChild(3).gameObject.transform.GetChild(0).gameObject.GetComponent<tk2dSprite>().SetSprite("hip" + myPants);

		transform.GetChild(6).gameObject.GetComponent<tk2dSprite>().SetSprite("legR" + myPants);
		transform.GetChild(6).gameObject.transform.GetChild(0).gameObject.GetComponent<tk2dSprite>().SetSprite("shoe" + myShoes);

		transform.GetChild(7).gameObject.GetComponent<tk2dSprite>().SetSprite("legL" + myPants);
		transform.GetChild(7).gameObject.transform.GetChild(0).gameObject.GetComponent<tk2dSprite>().SetSprite("shoe" + myShoes);

		// Float division: startOrder 1 waits 1 s, 2 waits 0.5 s and 4 waits 0.25 s.
		float startDelay = 1f/startOrder;

		StartCoroutine(StartMoving(startDelay));
	}

	IEnumerator StartMoving(float awake)
	{
		yield return new WaitForSeconds(awake);
		GetComponent<Animator>().SetBool("awake", true);
	}

	public void Run()
	{
		// posX is 1 to 4, so the target lies 14 to 17 units right of the current x, with y and z
		// unchanged.
		int posX = Random.Range(1, 5);
		gameObject.MoveTo(new Vector3(transform.position.x + 13 + posX, transform.position.y, transform.position.z), 18f, 0f);
	}
}
