/*
 * Bobs the object along MoveVector on a sine wave with range and speed drawn at Start, and reacts
 * to two trigger tags. "lastpoint" re-anchors the wave, spawns BoxPrefab at EnemySpawner after 5
 * seconds, then 3 seconds later stops motion and sets Secondpath. "LandingPoint" shows
 * FadeInPanel, then after 2 seconds sets LevelStart, hides the panel and destroys this object.
 */
using UnityEngine;
using System.Collections;


public class Bounce : MonoBehaviour
{
	public static Bounce		instance;
	public float				StartMoveRange;
	public float				EndMoveRange;
	public float				StartMoveSpeed;
	public float				EndMoveSpeed;
	private float				MoveRange;
	private float				MoveSpeed;
	private Vector3				startPosition;
	public	bool				Move = true;
	public	Vector3				MoveVector = Vector3.up;

	public bool					Secondpath;
	public bool					LevelStart;
	public GameObject			EnemySpawner;
	public GameObject			BoxPrefab;
	public GameObject			FadeInPanel;

	void Start()
	{
		Move = true;
		startPosition = this.transform.position;

		MoveRange	= Random.Range (StartMoveRange,EndMoveRange);
		MoveSpeed	= Random.Range (StartMoveSpeed,EndMoveSpeed);

		instance = this;
	}

	void Update()
	{
		if(Move)
		{//  RANGE * IN CASE YOU WANT TO MOVE THE ENEMY		
			// With MoveRange 2 and MoveSpeed 3 the object swings up to 2 units either side of
			// startPosition, one full cycle about every 2.1 seconds.
			transform.position = startPosition + MoveVector*(MoveRange*Mathf.Sin(Time.timeSinceLevelLoad * MoveSpeed));
		}
	}

	void OnTriggerEnter(Collider target)
	{
		if(target.tag == "lastpoint")
		{
			Move = true;
			// Re-anchoring here, less the current sine offset, keeps the oscillation centred where
			// it is rather than jumping.
			startPosition = this.transform.position - MoveVector*(MoveRange*Mathf.Sin(Time.timeSinceLevelLoad * MoveSpeed));
			StartCoroutine (waitForSpawnBox ());
		}

		if(target.tag == "LandingPoint")
		{
			FadeInPanel.SetActive (true);
			StartCoroutine (waitForLevelStart ());
		}
	}

	IEnumerator waitForLevelStart ()
	{
		yield return new WaitForSeconds (2);
		LevelStart = true;
		FadeInPanel.SetActive (false);
		Destroy (this.gameObject);
	}

	IEnumerator waitForSpawnBox()
	{
		// The collider is switched off so the trigger cannot restart this chain during the
		// 8-second wait; waitForSecondPathTrue turns it back on.
		GetComponent<Collider>().enabled = false;
		yield return new WaitForSeconds (5);

		Instantiate (BoxPrefab, EnemySpawner.transform.position, BoxPrefab.transform.rotation);
		StartCoroutine (waitForSecondPathTrue ());
	}

	IEnumerator waitForSecondPathTrue()
	{
		yield return new WaitForSeconds (3);
		Move = false;
		Secondpath = true;
		GetComponent<Collider>().enabled = true;
	}


}
