/*
 * Drives a vehicle or character along a loop of waypoints and, on level 21, runs a scripted
 * arrival sequence. Each frame, while isMove is set, it steers toward the current waypoint and may
 * switch to pursuing the player. On level 21, Start holds movement until the Gate clip has played.
 * Trigger hits then either end the story with a fade and a switch to the City scene, or stop the
 * vehicle and hand control to the first-person player through a chain of timed coroutines.
 */
using UnityEngine;
using System.Collections;

public class FollowPath : MonoBehaviour
{

	public Transform player;
	public Transform head;
	public GameObject[] waypoint;

	private int currentWP;
	/// <summary>
	/// Holds "patrol" or "pursuing"; Update switches between the two by comparing these strings.
	/// </summary>
	private string state = "patrol";
	public float rotationSpeed;
	public float speed;
	/// <summary>
	/// A waypoint counts as reached once the object is closer than this many units.
	/// </summary>
	private float accuracyWP = 5.0f; 

	public AnimationClip Gate;
	public AnimationClip FadedObjClip;

	/// <summary>
	/// Gates all of Update; it is cleared on level 21 until the gate opens and again on reaching
	/// the landing point.
	/// </summary>
	bool isMove;

	public GameObject FadedObj;
	public GameObject Fps_Player;
	public GameObject Header;

	void Start()
	{
		if (TheGameController.instance.LevelNumber == 21) {
			isMove = false;	
			StartCoroutine ("WaitForMove");
		} else {
			isMove = true;
		}
	}

	void Update () {

		if(isMove)
		{
			
			Vector3 direction = player.position - this.transform.position;
			direction.y = 0;

			// This is the angle between the flattened direction to the player and head.up, so
			// pursuit can only start when the player is within 30 degrees of that axis.
			float angle = Vector3.Angle (direction, head.up);

			if (state == "patrol" && waypoint.Length > 0)
			{
				if (Vector3.Distance (waypoint [currentWP].transform.position, this.transform.position) < accuracyWP) {
					// With three waypoints and currentWP at 2, reaching the point makes it 3,
					// which wraps back to 0 so the loop repeats.
					currentWP++;
					if (currentWP >= waypoint.Length) {
						currentWP = 0;
					}

				}

				direction = waypoint [currentWP].transform.position - this.transform.position;
				this.transform.rotation = Quaternion.Slerp (this.transform.rotation, Quaternion.LookRotation (direction), 
					rotationSpeed * Time.deltaTime);

				this.transform.Translate (0, 0, Time.deltaTime * speed);

			}
			// Once pursuing, the angle test is skipped, so pursuit lasts as long as the player
			// stays within 10 units.
			if (Vector3.Distance (player.position, this.transform.position) < 10.0f && (angle < 30 || state == "pursuing")) {

				state = "pursuing";

				this.transform.rotation = Quaternion.Slerp (this.transform.rotation, Quaternion.LookRotation (direction), 
					rotationSpeed * Time.deltaTime);


				// Below 5 units the object keeps turning but stops moving forward.
				if ( direction.magnitude > 5) {
					this.transform.Translate (0,0, Time.deltaTime *speed);
				}


			} else {
				state = "patrol";

			}
		}

	}

    //Method to wait till move till Gate Open
	IEnumerator WaitForMove()
	{
		yield return new WaitForSeconds (Gate.length);
		isMove = true;
	}

	void OnTriggerEnter(Collider target)
	{
		if (target.tag == "lastpoint" && TheGameController.instance.LevelNumber == 21)
		{
			FadedObj.SetActive (true);
			// The scene change waits for the full fade clip, so it happens behind the faded
			// screen.
			StartCoroutine (waitForDayScene());
		}

		if (target.tag == "LandingPoint" && TheGameController.instance.LevelNumber == 21) {
			isMove = false;
			StartCoroutine (waitForFade());

		} 
	}

    //Method to wait for time of day scene
	IEnumerator waitForDayScene()
	{
		yield return new WaitForSeconds (FadedObjClip.length);
		// The story is over: later levels of 21-50 load City from the loading screen.
		TheGameController.instance.SetMissionTwoPref (2);
		UnityEngine.SceneManagement.SceneManager.LoadScene ("City");
	}

    //Method to wait for Fade Effect
	IEnumerator waitForFade()
	{
		yield return new WaitForSeconds (0.5f);
		FadedObj.SetActive (true);
		StartCoroutine (waitForStartGame ());
	}
		
    //Method to wait for Game Start
	IEnumerator waitForStartGame()
	{
		yield return new WaitForSeconds (FadedObjClip.length);
		// The vehicle's own child camera is switched off before the first-person player is shown,
		// so the two cameras do not both render.
		gameObject.GetComponentInChildren<Camera> ().enabled = false;
		Fps_Player.SetActive (true);
		Header.SetActive (true);
		FadedObj.SetActive (false);
		// Only spawner 0 is started here, so enemies begin appearing once control passes to the
		// player.
		GameplayController.instance.LevelEnemySpawnerObj [0].SetActive (true);
		GameplayController.instance.WorldChange = true;

	}




}
