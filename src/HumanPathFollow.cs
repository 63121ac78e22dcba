/*
 * Patrols a looping list of waypoints and chases the player when close and roughly in view. It
 * uses the same patrol and pursuit rules as the level-driven path follower, but it has no level
 * checks or triggers, so it moves every frame from the first Update.
 */
using UnityEngine;

public class HumanPathFollow : MonoBehaviour
{
	public Transform player;
	public Transform head;
	public GameObject[] waypoint;

	private int currentWP;
	private string state = "patrol";
	public float rotationSpeed;
	public float speed;
	private float accuracyWP = 5.0f; 

	void Update () {

		Vector3 direction = player.position - this.transform.position;
		direction.y = 0;

		// The pursuit test below needs the player within 10 units and within 30 degrees of
		// head.up; after that, distance alone keeps the pursuit going.
		float angle = Vector3.Angle (direction, head.up);

		if (state == "patrol" && waypoint.Length > 0)
		{
			// currentWP wraps to 0 after the last waypoint, so the patrol loops without end.
			if (Vector3.Distance (waypoint [currentWP].transform.position, this.transform.position) < accuracyWP) {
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
		if (Vector3.Distance (player.position, this.transform.position) < 10.0f && (angle < 30 || state == "pursuing")) {

			state = "pursuing";

			this.transform.rotation = Quaternion.Slerp (this.transform.rotation, Quaternion.LookRotation (direction), 
				rotationSpeed * Time.deltaTime);

			// The object holds position once within 5 units, so it never closes fully on the
			// player.
			if ( direction.magnitude > 5) {
				this.transform.Translate (0,0, Time.deltaTime *speed);
			}

		} else {
			state = "patrol";

		}

	}
}
