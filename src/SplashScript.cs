/*
 * Counts LoadingText from 0 to 100 in steps of one, each after a random 0.01 to 0.05 second wait,
 * while spinning two LoadingImage entries in opposite directions, then loads MainMenu.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections;

public class SplashScript : MonoBehaviour 
{
	public Text LoadingText;
	public int Count;
	public GameObject[] LoadingImage;
	bool canLoadMenu;


	void Start()
	{
		canLoadMenu = true;
		Count = 0;
		LoadingText.text = Count + " %";
		StartCoroutine (LoadingCounter ());
	}

	void Update() 
	{
		LoadingImage[0].transform.Rotate(new Vector3(0,0,-150)*Time.deltaTime);
		LoadingImage[1].transform.Rotate(new Vector3(0,0,130)*Time.deltaTime);
	}

	/// <summary>
	/// This coroutine and LoadingCounterSecond start each other in turn, one per step, so 100 steps
	/// take roughly 1 to 5 seconds; canLoadMenu limits the scene load to one call.
	/// </summary>
	IEnumerator LoadingCounter()
	{
		yield return new WaitForSeconds (Random.Range(0.01f,0.05f));
		Count++;
		LoadingText.text = Count.ToString();

		if(Count < 100)
		{
			StartCoroutine (LoadingCounterSecond ());
		}
		else
		{		
			if (canLoadMenu == true) {
				Debug.Log ("MainMenu 2");
				canLoadMenu = false;
				SceneManager.LoadSceneAsync ("MainMenu"); 
			}
			
		}
	}

	IEnumerator LoadingCounterSecond()
	{
		yield return new WaitForSeconds (Random.Range(0.01f,0.05f));
		Count++;
		LoadingText.text = Count.ToString();

		if(Count < 100){
			StartCoroutine (LoadingCounter());
		}else{
			if (canLoadMenu == true) {
				Debug.Log ("MainMenu 1");
				canLoadMenu = false;
				SceneManager.LoadSceneAsync ("MainMenu"); 
			}
		}
	}
}
