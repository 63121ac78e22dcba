/*
 * Handles button clicks on the level-select screen. Per-level button callbacks write the level
 * number and mission settings into the TheGameController and LevelManager singletons. LoadLevel
 * must be called after those setters, because it reads the stored values to set the reward, the
 * enemy count and the mission text. It also plays the panel animations in sequence: the level
 * panel slides out, and half a second later the mission target panel appears. BacktoLevelScreen
 * plays the same steps in reverse.
 */
using UnityEngine.UI;
using UnityEngine;
using System.Collections;

public class LevelClickContoller : MonoBehaviour
{
	public Text RewardAmountText;
	public Text TotalEnemyText;
	public GameObject MissionTargetPanel;
	public Animator LevelPanel;
	public Animator TargetPanel;


	void Update()
	{
		// GetKey is true on every frame the key is held, so the click sound and scene load can be
		// asked for more than once before the scene changes.
		if (Input.GetKey (KeyCode.Escape)) 
		{
			AdjustVolumeLevelMap.instance.ClickSource.Play();
			UnityEngine.SceneManagement.SceneManager.LoadScene ("MainMenu");	
		}
	}

    //Method to set Level Number
	public void LevelNumber(int levelnumber)
	{
		TheGameController.instance.LevelNumber = levelnumber;
	}

    //Method to set Total Enemy
	public void TotalEnemy(int Enemy)
	{
		LevelManager.instance.TotalEnemy = Enemy;
	}

    //Method to set Doller Value
	public void DollerValue(int doller)
	{
		LevelManager.instance.DollerValue = doller;
	}

    //Method to set Min Enemy Speed
	public void MinEnemySpeed(float minSpeed)
	{
		LevelManager.instance.MinEnemyRunSpeed = minSpeed;
	}

    //Method to set Max Enemy Speed
	public void MaxEnemySpeed(float maxSpeed)
	{
		LevelManager.instance.MaxEnemyRunSpeed = maxSpeed;
	}

    //Method to set Mission Time
	public void MissionTime(float time)
	{
		LevelManager.instance.Missiontime = time;
	}

    //Method to set Skip Level Amount
	public void skipLevelAmount(int amount)
	{
		LevelManager.instance.SkipLevelAmount = amount;
	}

    //Method to load Level
	public void LoadLevel()
	{
		// The level panel animation starts first; the target panel follows after the 0.5 second
		// delay in waitForMissionPanel.
		AdjustVolumeLevelMap.instance.ClickSource.Play();
		LevelPanel.Play ("LevelScreen");

		StartCoroutine (waitForMissionPanel());

		// On the first entry to level 21 or above, the mission-two flag moves from 0 to 1.
		// LoadingManager then sends level 21 to the Storymode scene. Later values are left
		// unchanged.
		if (TheGameController.instance.LevelNumber >= 21 && TheGameController.instance.GetMissionTwoPref() == 0) 
		{
			TheGameController.instance.SetMissionTwoPref (1);
		}

		RewardAmountText.text = LevelManager.instance.DollerValue.ToString ();
		TheGameController.instance.SetReward (LevelManager.instance.DollerValue);

		// The bullet counter saved in PlayerPrefs is reset for each new level.
		PlayerPrefs.SetInt ("BulletCounter", 0);

		TheGameController.instance.SetLevelEnemy (LevelManager.instance.TotalEnemy);

		// This picks the objective text by level range. For example, level 85 with TotalEnemy 10
		// and Missiontime 60 gives "Shoot 10 HeadShots In 60 Seconds", and level 15 uses
		// TotalEnemy as a number of seconds to survive.
		if (TheGameController.instance.LevelNumber >= 11 && TheGameController.instance.LevelNumber <= 20 ||
		    TheGameController.instance.LevelNumber >= 71 && TheGameController.instance.LevelNumber <= 80) {
			TotalEnemyText.text = "Survive " + LevelManager.instance.TotalEnemy.ToString() + " Seconds";
		} else if (TheGameController.instance.LevelNumber >= 61 && TheGameController.instance.LevelNumber <= 70) {
			TotalEnemyText.text = "Shoot " + LevelManager.instance.TotalEnemy.ToString() + " HeadShot";
		} else if (TheGameController.instance.LevelNumber >= 81 && TheGameController.instance.LevelNumber <= 90) {
			TotalEnemyText.text = "Shoot " + LevelManager.instance.TotalEnemy.ToString() + " HeadShots In " + LevelManager.instance.Missiontime.ToString() + " Seconds" ;
		} else if (TheGameController.instance.LevelNumber >= 31 && TheGameController.instance.LevelNumber <= 40) {
			TotalEnemyText.text = "Shoot " + LevelManager.instance.TotalEnemy.ToString() + " Zombie and Save Hostages" ;
		} else {
			TotalEnemyText.text = "Shoot " + LevelManager.instance.TotalEnemy.ToString() + " Zombies";
		}


	}

    //Method to wait for Mission Panel
	IEnumerator waitForMissionPanel()
	{
		yield return new WaitForSeconds(0.5f);
		MissionTargetPanel.SetActive (true);
		TargetPanel.Play ("MissionTarget");
		}

    //Method to go back to Level Screen
	public void BacktoLevelScreen()
	{
		AdjustVolumeLevelMap.instance.ClickSource.Play();
		TargetPanel.Play ("MissionTarget_Back");
		StartCoroutine (waitForLevelScreenPanel ());
	}


	IEnumerator waitForLevelScreenPanel()
	{
		// The wait matches the one in waitForMissionPanel, so the level panel returns only after
		// the target panel has started leaving.
		yield return new WaitForSeconds(0.5f);
		LevelPanel.Play ("LevelScreen_Back");
	}
}
