using System;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The start: does the engine's part for one play of a level, from the splash to a counted kill.
/// It builds each scene as it loads (Scenes), runs the frames, and plays as a user would: Play on
/// the main menu, the level's button and the mission's Play on the level map, then in the level it
/// turns the view with the mouse onto a zombie's head and fires with Space until one dies.
/// </summary>
public static class Program
{
	const float Step = 0.02f;

	public static int Main(string[] args)
	{
		int level = args.Length > 0 ? int.Parse(args[0]) : 1;
		SceneManager.sceneLoaded += (scene, mode) =>
		{
			Console.WriteLine("== Scene: " + scene.name);
			Scenes.Build(scene.name);
		};
		// The device's saved progress: the level is unlocked, and past 21 the story was seen.
		PlayerPrefs.SetInt("LevelNumber", level);
		if (level > 21 && level <= 50) PlayerPrefs.SetInt("MissionTwo", 2);
		SceneManager.Open("Splash");
		var player = new Player(level);
		for (float t = 0; t < 300; t += Step)
		{
			Host.Frame(Step);
			if (player.Act()) return 0;
		}
		Console.WriteLine("No kill in 300 seconds");
		return 1;
	}

	class Player
	{
		readonly int level;
		string scene;
		int step;
		UnityEngine.UI.Text progress;
		float nextShot;

		public Player(int level) { this.level = level; }

		T Find<T>(string name) => GameObject.Find(name) ? GameObject.Find(name).GetComponent<T>() : default;

		/// <summary>One frame of the player's part; true once a kill is counted.</summary>
		public bool Act()
		{
			if (scene != SceneManager.GetActiveScene().name)
			{
				if ((object)progress != null) Console.WriteLine(scene + " showed " + progress.text + " %");
				scene = SceneManager.GetActiveScene().name;
				step = 0;
				progress = null;
			}
			switch (scene)
			{
				case "Splash":
					progress = Find<SplashScript>("Canvas")?.LoadingText;
					break;
				case "MainMenu":
					if (step++ == 0) { Console.WriteLine("Main menu: Play"); InterstitialAdForPlay.instance.ShowInterstitial(0); }
					break;
				case "LevelScene":
					LevelMap();
					break;
				case "LoadingScene":
					progress = Find<LoadingManager>("Canvas")?.LoadingText;
					break;
				default:
					return Fight();
			}
			return false;
		}

		void LevelMap()
		{
			var click = Find<LevelClickContoller>("LevelClickContoller");
			if (step == 1)
			{
				Console.WriteLine("Level map: total coins " + LevelManager.instance.TotalRewardText.text + "; level " + level);
				// The level button's OnClick list.
				click.LevelNumber(level);
				click.TotalEnemy(3);
				click.DollerValue(100 + 10 * level);
				click.MinEnemySpeed(2);
				click.MaxEnemySpeed(3);
				click.MissionTime(60);
				click.skipLevelAmount(50);
				click.LoadLevel();
			}
			if (step > 1 && click.MissionTargetPanel.activeSelf)
			{
				Console.WriteLine("Mission: " + click.TotalEnemyText.text + "; reward " + click.RewardAmountText.text);
				LevelManager.instance.LoadLevel();
			}
			step++;
		}

		bool Fight()
		{
			RayCastShootSinglePlayer gun = RayCastShootSinglePlayer.instance;
			if (!gun || !gun.gameObject.activeInHierarchy) return false;
			if (GameplayController.instance.EnemyDieCounter > 0)
			{
				Console.WriteLine("Kills: " + GameplayController.instance.EnemyCountText.text + "; health " +
					(PlayerScript.instance.GetComponentInChildren<PlayerHealthManager>().healthTxt.text ?? "100") + ", bar " + PainFade.instance.PlayerHealthProgressBar.fillAmount.ToString("F2"));
				return true;
			}
			Input.SetKey(KeyCode.Space, false);
			Transform head = null;
			foreach (GameObject h in GameObject.FindGameObjectsWithTag("Head"))
				if (h.transform.root.GetChild(1).GetChild(0).tag == "Enemy" && (!head || Vector3.Distance(h.transform.position, gun.transform.position) < Vector3.Distance(head.position, gun.transform.position)))
					head = h.transform;
			if (!head) return false;
			Vector3 d = head.position - gun.transform.position;
			float yaw = Mathf.Rad2Deg * (float)Math.Atan2(d.x, d.z) - PlayerScript.instance.transform.rotation.eulerAngles.y;
			yaw = (yaw % 360 + 540) % 360 - 180;
			float pitch = Mathf.Rad2Deg * (float)Math.Atan2(d.y, Math.Sqrt(d.x * d.x + d.z * d.z)) - PlayerScript.instance.camInfo.rotationY;
			// Degrees turned for one unit of mouse axis: ButtonRotateSinglePlayer's 15 * 10, then
			// FPS_Event's 100 for the default sensitivity, over this frame and the smoothed one.
			float perUnit = 15 * 10 * 100 * Time.deltaTime * Time.smoothDeltaTime;
			Input.SetAxis("Mouse X", 0.5f * yaw / perUnit);
			Input.SetAxis("Mouse Y", 0.5f * pitch / perUnit);
			if (gun.IsReload && gun.ReloadButton.activeSelf) gun.ReloadGun();
			if (gun.InRange && Math.Abs(yaw) < 1 && Time.time > nextShot)
			{
				Input.SetKey(KeyCode.Space, true);
				nextShot = Time.time + 0.3f;
			}
			return false;
		}
	}
}
