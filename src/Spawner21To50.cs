using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Spawns the zombies of levels 21 to 50 and keeps the villagers they hunt in levels 31 to 40.
/// </summary>
public class Spawner21To50 : MonoBehaviour
{
	public static Spawner21To50 instance;

	public GameObject[] Villagers;
	public GameObject[] ZombiePrefabs;
	public Transform[] SpawnPoints;

	void Awake()
	{
		instance = this;
	}

	// The level's enemy count, from LevelManager, each at a run speed in the level's range and
	// named with its spawn number, as EnemyChase keeps its villager under its name.
	void Start()
	{
		for (int i = 0; i < LevelManager.instance.TotalEnemy; i++) 
		{
			Transform point = SpawnPoints [i % SpawnPoints.Length];
			GameObject zombie = Instantiate (ZombiePrefabs [Random.Range (0, ZombiePrefabs.Length)], point.position, point.rotation);
			zombie.name += i;
			EnemyChase chase = zombie.GetComponent<EnemyChase> ();
			chase.runSpeed = Random.Range (LevelManager.instance.MinEnemyRunSpeed, LevelManager.instance.MaxEnemyRunSpeed);
			chase.myNavMeshAgent.speed = chase.runSpeed;
			chase.Enbl ();
		}
	}

	public void DestroyVillager(GameObject villager)
	{
		List<GameObject> left = new List<GameObject> (Villagers);
		left.Remove (villager);
		Villagers = left.ToArray ();
		Destroy (villager);
	}
}
