/*
 * Moves an object toward each point of a named pathEngine route in turn, wrapping at the end.
 * Start looks up the route by GameObject name. Update steps toward the current point and advances
 * the index. When PlayerScript1 sets findPath, a coroutine jumps the index to the stored "target"
 * point and places the player there.
 */
using UnityEngine;
using System.Collections;

public class pathAction : MonoBehaviour
{
	public pathEngine pathToFollow;
	public int currentWayPointID;
	public float speed;
	public string pathName;
	public float rotationSpeed = 1;
	Vector3 current_position;
	int indexes;
	float reachDistance;

	void Start()
	{
		// GameObject.Find needs an active object named pathName in the scene when Start runs.
		pathToFollow = GameObject.Find (pathName).GetComponent<pathEngine> ();
	}

	void Update()
	{
		transform.Rotate (0, -0.01f, 0);

		if (PlayerScript1.instance.findPath) {
			StartCoroutine ("PlayerMoveToPosition");
		}

		float distance = Vector3.Distance (pathToFollow.path_objs [currentWayPointID].position , transform.position);
		transform.position = Vector3.MoveTowards (transform.position, pathToFollow.path_objs [currentWayPointID].position, 
			Time.deltaTime * speed);

		// reachDistance is 0 as declared, so the index advances only after a frame measures zero
		// distance. That is the frame after MoveTowards lands on the point.
		if (distance <= reachDistance) 
		{
			currentWayPointID++;
		}

		if (currentWayPointID == pathToFollow.path_objs.Count) 
		{
			currentWayPointID = 0;
		}
	}

   // Method to move player To respective position
	IEnumerator PlayerMoveToPosition()
	{
		// findPath is cleared before the wait, so the next Update does not start this coroutine
		// again.
		PlayerScript1.instance.findPath = false;
		yield return new WaitForSeconds (0.2f);
		currentWayPointID = PlayerPrefs.GetInt ("target");
		PlayerScript1.instance.player.position = pathToFollow.path_objs [currentWayPointID].position;
	}

}
