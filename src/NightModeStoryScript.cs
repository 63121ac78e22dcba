/*
 * Raises nextIntroObj when this object enters a trigger tagged "lastpoint". Awake starts the flag
 * false, and other code can read it through the static instance.
 */
using UnityEngine;

public class NightModeStoryScript : MonoBehaviour
{
	public static NightModeStoryScript instance;

	public bool nextIntroObj;

	void Awake()
	{
		instance = this;
		nextIntroObj = false;
	}


	void OnTriggerEnter(Collider target)
	{
		if (target.tag == "lastpoint") 
		{
			nextIntroObj = true;
		}

	}

}
