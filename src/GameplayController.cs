using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The level's shared state: hit and kill counters, the kill label, the fire button and the enemy
/// spawners.
/// </summary>
public class GameplayController : MonoBehaviour
{
	public static GameplayController instance;

	[HideInInspector] public int Bulletcounter;
	[HideInInspector] public int EnemyDieCounter;
	public Text EnemyCountText;
	public GameObject FireBtn;
	public GameObject[] LevelEnemySpawnerObj;
	[HideInInspector] public bool WorldChange;

	void Awake()
	{
		instance = this;
	}
}
