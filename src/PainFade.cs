/*
 * Applies damage feedback and health loss to the player. FadeIn flashes a GUITexture overlay at a
 * random opacity. After 0.3 seconds it takes health off the bar, plays a hurt sound, clears the
 * overlay and sets isGameOver once the bar is empty. On levels 31 to 40 the damage per hit comes
 * from the villager count rather than the usual fixed 0.05.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class PainFade : MonoBehaviour
{

	public static PainFade instance;

	[SerializeField]public GameObject painFadeObj;

	public bool isGameOver;

	public Image PlayerHealthProgressBar;

	float decreaseAmount;
	float MPBAmtDecrease;
	[SerializeField]
	float divisibleAmount;

	void Awake()
	{
		if (instance == null) 
		{
			instance = this;
		}

		isGameOver = false;
	}

	void Start()
	{
		if (TheGameController.instance.LevelNumber >= 31 && TheGameController.instance.LevelNumber <= 40) 
		{
			  decreaseAmount = 1.0f / Spawner21To50.instance.Villagers.Length;
			  // With 4 villagers and divisibleAmount 5, each hit removes 0.25 / 5 = 0.05 of the
			  // bar. A divisibleAmount of 0 would make this infinite.
			  MPBAmtDecrease = decreaseAmount / divisibleAmount;
		}
	}

	public void FadeIn()
	{
		
		painFadeObj.GetComponent<GUITexture>().color = new Color( 1, 1, 1, Random.Range (0.5f, 1f) );
		painFadeObj.GetComponent<GUITexture>().enabled = true; 

		StartCoroutine (waitforMinusHealth ());

	}

  //Method to wait for Health
	IEnumerator waitforMinusHealth()
	{	
		yield return new WaitForSeconds (0.3f);

		if (TheGameController.instance.LevelNumber >= 31 && TheGameController.instance.LevelNumber <= 40) 
		{
			PlayerHealthProgressBar.fillAmount -= MPBAmtDecrease;
		} 
		else 
		{
			// At 0.05 per hit, a full bar empties after 20 hits.
			PlayerHealthProgressBar.fillAmount -= 0.05f;
		}

		AdjustVolumeGamePlay.instance.SoundSource [2].Play ();

		painFadeObj.GetComponent<GUITexture>().color = new Color( 1, 1, 1, 0.0f );

		// Image.fillAmount is clamped to 0..1, so the hit that would go below zero leaves exactly
		// 0 and this test catches it.
		if (PlayerHealthProgressBar.fillAmount == 0)
		{
			painFadeObj.GetComponent<GUITexture>().color = new Color( 1, 1, 1, 0.0f );
			isGameOver = true;
		} 
	}

}
