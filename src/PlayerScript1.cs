/*
 * Moves a path-following character onto its nearest path point, then turns it into a chasing enemy
 * at the path's end. Start copies every "pathPoint" object into the shared pathEngine list and
 * records the starting position. Update searches that list for the closest point until a delayed
 * coroutine stores the index in PlayerPrefs "target" and sets findPath. pathAction polls findPath
 * and reads that index. Reaching a "lastpoint" trigger disables the path scripts, turns on
 * physics, and replaces this object with an enemy.
 */
using UnityEngine;
using System.Collections;

public class PlayerScript1 : MonoBehaviour
{
	public static PlayerScript1 instance;

	public Transform player;

	Vector3 myPos;
	Transform[] Obj;
	public bool findPath;
	bool find;
	public GameObject enemy;
	bool OneTimeTrigger;

	void Start()
	{
		find = true;
		instance = this;
		findPath = false;
		OneTimeTrigger = false;
		GetObj ();
		myPos = transform.position;

	}

	void Update()
	{
		if (find) {
			FindClosest (Obj);
		}
	}

	void GetObj()
	{
		Obj = new Transform[GameObject.FindGameObjectsWithTag("pathPoint").Length];
		for (int i = 0; i < GameObject.FindGameObjectsWithTag("pathPoint").Length; i++ )
		{
			Debug.Log (i);
			// FindGameObjectsWithTag is called again on each pass, and the results are written by
			// index into the pathEngine list.
			pathEngine.instance.path_objs[i] = GameObject.FindGameObjectsWithTag("pathPoint")[i].transform;
		}
	}

	//Method to find closest object
	Transform FindClosest(Transform[] targets) 
	{
		// Squared distances are compared, which ranks the points the same as real distances
		// without a square root.
		float minSqrDist = (pathEngine.instance.path_objs [0].position - myPos).sqrMagnitude;
		int j = 0;
		for (int i=1; i < targets.Length; i++) 
		{
			float sqrDist = (pathEngine.instance.path_objs[i].position - myPos).sqrMagnitude;
			if (sqrDist < minSqrDist) 
			{
				minSqrDist = sqrDist;
				j = i;
			}
		}
		// FindClosest runs every frame until this coroutine clears find, so several may be
		// pending. myPos is fixed at Start, so each one stores the same index.
		StartCoroutine ("waitForFindFalse", j);
		return pathEngine.instance.path_objs[j];
	}

    //Method to wait for finding closest target
	IEnumerator waitForFindFalse(int i)
	{
		yield return new WaitForSeconds (0.05f);
		PlayerPrefs.SetInt ("target", i);
		findPath = true;
		find = false;
	}

	void OnTriggerEnter(Collider target)
	{
		// OneTimeTrigger makes the enemy spawn happen only once, even if several "lastpoint"
		// colliders are entered.
		if (target.tag == "lastpoint" && !OneTimeTrigger) 
		{
			GetComponent<PlayerScript1> ().enabled = false;
			GetComponent<pathAction> ().enabled = false;
			target.GetComponentInParent<pathEngine> ().enabled = false;
			GetComponent<Rigidbody> ().isKinematic = false;
			StartCoroutine ("waitToRotate");
			OneTimeTrigger = true;

		}
	}

  //Method to destroy and reinstantiate object
	IEnumerator waitToRotate()
	{
		yield return new WaitForSeconds (0.1f);
		transform.Rotate (transform.rotation.x, transform.rotation.y, 180);

		GameObject Enemy = Instantiate (enemy , transform.position , enemy.transform.rotation);
		// Each spawned enemy gets its own random speed between 4 and 6, copied to its NavMeshAgent
		// so the agent moves at that speed.
		Enemy.GetComponent<EnemyChase> ().runSpeed = Random.Range (4.0f, 6.0f);
		Enemy.GetComponent<EnemyChase> ().myNavMeshAgent.speed = Enemy.GetComponent<EnemyChase> ().runSpeed;


		Destroy (gameObject);
	}
}
