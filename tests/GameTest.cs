using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine is one world per process, as in a game, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts a fresh game: the example's scenes are built as they load, frames run through
/// the stand-in's loop, and input is set as a player gives it.
/// </summary>
public abstract class GameTest
{
	protected const float Step = 0.02f;

	protected GameTest()
	{
		Host.Reset();
		Application.platform = RuntimePlatform.LinuxPlayer;
		Screen.SetResolution(1920, 1080, false);
		UnityEngine.Random.InitState(7);
	}

	/// <summary>Opens a scene with the objects that the first scene keeps across scenes, then runs its first frame.</summary>
	protected static void Open(string scene, int level = 1)
	{
		SceneManager.sceneLoaded += (s, m) => Scenes.Build(s.name);
		Scenes.Kept();
		Scenes.Wake();
		TheGameController.instance.LevelNumber = level;
		SceneManager.Open(scene);
		Host.Frame(Step);
	}

	/// <summary>Chooses the level on the level map, as its button does, then loads the given scene.</summary>
	protected static void OpenLevel(string scene, int level, int enemies = 3)
	{
		Open("LevelScene");
		var click = Find<LevelClickContoller>("LevelClickContoller");
		click.LevelNumber(level);
		click.TotalEnemy(enemies);
		click.MinEnemySpeed(2);
		click.MaxEnemySpeed(3);
		SceneManager.LoadScene(scene);
		Run(2 * Step);
	}

	protected static void Run(float seconds)
	{
		for (float t = 0; t < seconds - 1e-4f; t += Step) Host.Frame(Step);
	}

	/// <summary>Runs frames until the condition holds; false if it never did.</summary>
	protected static bool RunUntil(Func<bool> done, float seconds = 30)
	{
		for (float t = 0; t < seconds; t += Step)
		{
			if (done()) return true;
			Host.Frame(Step);
		}
		return done();
	}
	protected static string Scene => SceneManager.GetActiveScene().name;
	protected static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();
	protected static bool State(Animator animator, string state) => animator.GetCurrentAnimatorStateInfo(0).IsName(state);

	protected static T Field<T>(object target, string name) => (T)Scenes.Field(target, name).GetValue(target);

	protected static void Press(KeyCode key)
	{
		Input.SetKey(key, true);
		Host.Frame(Step);
		Input.SetKey(key, false);
	}

	/// <summary>Turns the player's body and camera onto a point, then waits for the crosshair ray.</summary>
	protected static void AimAt(Vector3 point)
	{
		PlayerScript player = PlayerScript.instance;
		Vector3 d = point - player.camInfo.camObj.position;
		float yaw = Mathf.Rad2Deg * (float)Math.Atan2(d.x, d.z) - player.transform.rotation.eulerAngles.y;
		player.rotatePlayerInfo.Rotate((yaw % 360 + 540) % 360 - 180);
		player.camInfo.Rotate(Mathf.Rad2Deg * (float)Math.Atan2(d.y, Math.Sqrt(d.x * d.x + d.z * d.z)) - player.camInfo.rotationY);
		Run(0.3f);
	}

	protected static GameObject Zombie(int index = 0)
	{
		GameObject[] zombies = GameObject.FindGameObjectsWithTag("Zombie");
		Array.Sort(zombies, (a, b) => a.transform.position.z.CompareTo(b.transform.position.z));
		return zombies[index];
	}

	/// <summary>Aims at the nearest zombie's head and fires until the kill is counted.</summary>
	protected static GameObject HeadShot()
	{
		GameObject zombie = Zombie();
		AimAt(Head(zombie).position);
		Press(KeyCode.Space);
		Assert.True(RunUntil(() => Kills == 1, 1));
		return zombie;
	}

	/// <summary>Every zombie's EnemyChase, in the order the zombies were made.</summary>
	protected static EnemyChase[] Chasers() => Array.ConvertAll(GameObject.FindGameObjectsWithTag("Zombie"), z => z.GetComponent<EnemyChase>());

	protected static Transform Head(GameObject zombie) => zombie.transform.GetChild(0);
	protected static Transform Torso(GameObject zombie) => zombie.transform.GetChild(1).GetChild(0);
	protected static int Kills => GameplayController.instance.EnemyDieCounter;
}
