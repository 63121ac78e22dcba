using UnityEngine;

/// <summary>
/// One instance kept across scenes: the level being played, and the stored settings and progress.
/// </summary>
public class TheGameController : MonoBehaviour
{
	public static TheGameController instance;

	[HideInInspector] public int LevelNumber;

	void Awake()
	{
		MakeSingletone ();
	}

	void MakeSingletone ()
	{
		if(instance != null)
		{
			Destroy (this.gameObject);
		}
		else
		{
			instance = this;
			DontDestroyOnLoad (this.gameObject);
		}
	}

	// Look sensitivity, 0 to 1.
	public float GetSensitivity()
	{
		return PlayerPrefs.GetFloat ("Sensitivity", 0.5f);
	}

	// Music and sound volume, 0 to 1.
	public float GetMusics()
	{
		return PlayerPrefs.GetFloat ("Musics", 1f);
	}

	public int GetMissionTwoPref()
	{
		return PlayerPrefs.GetInt ("MissionTwo");
	}

	public void SetMissionTwoPref(int value)
	{
		PlayerPrefs.SetInt ("MissionTwo", value);
	}

	public void SetReward(int reward)
	{
		PlayerPrefs.SetInt ("Reward", reward);
	}

	public int GetLevelEnemy()
	{
		return PlayerPrefs.GetInt ("LevelEnemy");
	}

	public void SetLevelEnemy(int enemy)
	{
		PlayerPrefs.SetInt ("LevelEnemy", enemy);
	}

	public int GetTotalReward()
	{
		return PlayerPrefs.GetInt ("TotalReward");
	}

	public void SetTotalReward(int reward)
	{
		PlayerPrefs.SetInt ("TotalReward", reward);
	}

	// Highest unlocked level; 0 for a new player.
	public int GetLevelnumber()
	{
		return PlayerPrefs.GetInt ("LevelNumber");
	}
}
