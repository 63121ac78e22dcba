/*
 * Shows a fake loading screen, then loads the scene that matches the selected level. Two
 * coroutines call each other in turn, raising Count by one after a random 0.01 to 0.05 second
 * wait. At 100 they start Load. That makes the counter take roughly one to five seconds. Load
 * picks a scene from the level number and the mission-two flag. For example, levels 1 to 20 go to
 * GamePlayScene and levels 91 and above go to CityView.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LoadingManager : MonoBehaviour
{
	public Text LoadingText;
	public int Count;

	public GameObject[] LoadingImage;

	public AudioSource ThrusterLeft;
	public AudioSource ThrusterRight;


	public GameObject Panel1;
	public GameObject Panel2;
	public GameObject Panel3;
	public GameObject Panel4;
	public GameObject Panel5;

	bool isAdsLoaded;

	void Start()
	{
		
		BannerAdScript.instance.ShowBanner ();

		// Both thruster sounds use the saved music volume.
		ThrusterLeft.volume = TheGameController.instance.GetMusics ();
		ThrusterRight.volume = TheGameController.instance.GetMusics ();

		Count = 0;
		LoadingText.text = Count.ToString () + " %";


		StartCoroutine (LoadingCounter ());


	}

	void Update()
	{
		// The two loading images spin in opposite directions at different rates, scaled by frame
		// time.
		LoadingImage [0].transform.Rotate (0, 0, -150 * Time.deltaTime);
		LoadingImage [1].transform.Rotate (0, 0, 130 * Time.deltaTime);
	}

    //Method to wait For Loading Counter
	IEnumerator LoadingCounter()
	{
		yield return new WaitForSeconds (Random.Range (0.01f, 0.05f));
		Count++;
		LoadingText.text = Count.ToString ();


		// Each step hands off to the other coroutine, so only one counter coroutine is pending at
		// a time.
		if (Count < 100) 
		{
			StartCoroutine (LoadingCounterSecond ());
		} 
		else 
		{
			StartCoroutine (Load ());
		}
	}
    //Method to wait For SecondCounter
	IEnumerator LoadingCounterSecond()
	{
		yield return new WaitForSeconds (Random.Range (0.01f, 0.05f));
		Count++;
		LoadingText.text = Count.ToString ();


		if (Count < 100) 
		{
			StartCoroutine (LoadingCounter ());
		} 
		else 
		{
			StartCoroutine (Load ());
		}
	}

	public void LoadAdsFirst()
	{
		
	}

	public void OpenMoreGameLink(string urlLink)
	{
		Application.OpenURL (urlLink);
	}

    //Method for loading Level Scene
	IEnumerator Load()
	{
		if(TheGameController.instance.LevelNumber >= 1 && TheGameController.instance.LevelNumber <= 20)
		{
			AsyncOperation async = SceneManager.LoadSceneAsync ("GamePlayScene");
			yield return async;
		}

		if (TheGameController.instance.LevelNumber > 50 && TheGameController.instance.LevelNumber < 91) 
		{
			AsyncOperation async = SceneManager.LoadSceneAsync ("Warehouse");
			yield return async;
		}

		if (TheGameController.instance.LevelNumber > 90) 
		{
			AsyncOperation async = SceneManager.LoadSceneAsync ("CityView");
			yield return async;
		}

		// Level 21 goes to Storymode while the mission-two flag is 1. Once the flag reaches 2,
		// City is loaded whatever the level.
		if (TheGameController.instance.GetMissionTwoPref () == 1 && TheGameController.instance.LevelNumber == 21) 
		{
			AsyncOperation async = SceneManager.LoadSceneAsync ("Storymode");
			yield return async;
		}
		else if (TheGameController.instance.GetMissionTwoPref () >= 2) 
		{
			AsyncOperation async = SceneManager.LoadSceneAsync ("City");
			yield return async;
		}
	}


}
