/*
 * Fills SplashScrollbar by 0.005 each physics step and loads MainMenu once it is full, with
 * isProgressDone keeping the load to one call.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainLodingScreen : MonoBehaviour 
{
	public UnityEngine.UI.Image SplashScrollbar;
	bool	isProgressDone;

	void Awake()
	{
		isProgressDone = true;

		int[] byteArray =new int[]{};
		Debug.Log("Size is : "+byteArray.Length);
	}

	void FixedUpdate()
	{
		SplashScrollbar.fillAmount += 0.005f;

		if(SplashScrollbar.fillAmount == 1f && isProgressDone)
		{
			isProgressDone = false;
			GoToMainMenu ();
		}
	}

	public void GoToMainMenu()
	{
		SceneManager.LoadScene ("MainMenu");
	}
}
