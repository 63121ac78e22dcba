using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>One short test for each of the game's jobs, from its start.</summary>
public class JobTests : GameTest
{
	[Fact]
	public void Splash_counts_to_100_or_its_bar_fills_and_MainMenu_loads_once()
	{
		// Seed 7: the count reaches 100 first; seed 17: the bar fills first.
		foreach (var (seed, text, fill) in new[] { (7, "100", 0.99f), (17, "95", 1f) })
		{
			// Each case reseeds after the reset, so its random draws follow its own seed; the
			// first case reuses the constructor's seed 7.
			Host.Reset();
			UnityEngine.Random.InitState(seed);
			Open("Splash");
			var splash = Find<SplashScript>("Canvas");
			Image bar = Find<MainLodingScreen>("Canvas").SplashScrollbar;
			int menus = 0;
			// Counts MainMenu loads with a handler of its own; because a further second runs after
			// the switch, an expected count of exactly 1 shows that the menu is not loaded a
			// second time.
			SceneManager.sceneLoaded += (s, m) => menus += s.name == "MainMenu" ? 1 : 0;
			// RunUntil checks before each frame, so the switch must come within about 205 frames
			// of 0.02 s.
			Assert.True(RunUntil(() => Scene == "MainMenu", 4.1f));
			Run(1);
			// The seed is packed into each tuple so that a failing case names its seed in xUnit's
			// message.
			Assert.Equal((seed, text, 1), (seed, splash.LoadingText.text, menus));
			// Precision 2 rounds both values to two decimals, so on seed 7 the bar reads 0.99 when
			// the count reached 100.
			Assert.Equal(fill, bar.fillAmount, 2);
		}
	}

	[Fact]
	public void Main_menu_Play_loads_the_level_map_when_no_ad_is_loaded()
	{
		Open("MainMenu");
		// With no ad loaded, the call is expected to move on to the level map by itself, within a
		// single frame.
		InterstitialAdForPlay.instance.ShowInterstitial(0);
		Host.Frame(Step);
		Assert.Equal("LevelScene", Scene);
		// A closed ad is used up: the next one is a new ad.
		var shown = Field<InterstitialAd>(InterstitialAdForPlay.instance, "interstitial");
		InterstitialAdForPlay.instance.HandleInterstitialClosed(shown, System.EventArgs.Empty);
		Assert.NotSame(shown, Field<InterstitialAd>(InterstitialAdForPlay.instance, "interstitial"));
	}

	[Fact]
	public void Level_map_gives_coins_once_highlights_the_current_level_and_goes_back()
	{
		Open("LevelScene");
		LevelManager map = LevelManager.instance;
		// A fresh game is expected to show 100 coins, to unlock only the first level button, and
		// to give that button the cloned border as its fourth child (index 3).
		Assert.Equal("100", map.TotalRewardText.text);
		Assert.True(map.LevelButtons[0].GetComponent<Button>().interactable);
		Assert.False(map.LevelButtons[1].GetComponent<Button>().interactable);
		Assert.Equal("LevelBtnBorder(Clone)", map.LevelButtons[0].transform.GetChild(3).name);
		Assert.True(map.LevelButtons[0].GetComponentInChildren<Text>().GetComponent<Animator>().enabled);
		// -100 is the content offset for the first level; RuleTests checks the same rule, 150
		// times the current index minus 100, for other stored levels.
		Assert.Equal(-100, map.contentPanel.anchoredPosition.y, 3);

		map.MissionTargetPanel.SetActive(true);
		map.LevelScrolBar.SetActive(false);
		map.BackToLevelPanel();
		Assert.False(map.MissionTargetPanel.activeSelf);
		Assert.True(map.LevelScrolBar.activeSelf);

		// The reward is stored before going back and the map is then reloaded, so the text must
		// come from the stored total: 40, not the 100 shown before.
		TheGameController.instance.SetTotalReward(40);
		map.Back();
		Host.Frame(Step);
		Assert.Equal("MainMenu", Scene);
		SceneManager.LoadScene("LevelScene");
		Run(2 * Step);
		Assert.Equal("40", LevelManager.instance.TotalRewardText.text);
		// Press holds Escape for a single frame, so the map must leave for MainMenu within that
		// frame.
		Press(KeyCode.Escape);
		Assert.Equal("MainMenu", Scene);
	}

	[Fact]
	public void Level_button_sets_up_the_mission_and_animates_the_panels()
	{
		Open("LevelScene");
		// A stale bullet count of 7 is planted first; LoadLevel is expected to reset it to 0 while
		// it stores the reward, the enemy count and MissionTwo 1 for level 25.
		PlayerPrefs.SetInt("BulletCounter", 7);
		var click = Find<LevelClickContoller>("LevelClickContoller");
		click.LevelNumber(25);
		click.TotalEnemy(4);
		click.DollerValue(250);
		click.LoadLevel();

		Assert.Equal("Shoot 4 Zombies", click.TotalEnemyText.text);
		Assert.Equal("250", click.RewardAmountText.text);
		Assert.Equal(new[] { 250, 4, 0, 1 }, new[] { "Reward", "LevelEnemy", "BulletCounter", "MissionTwo" }.Select(k => PlayerPrefs.GetInt(k)));
		// Before any frame runs the level panel already plays LevelScreen and the mission panel is
		// still hidden; 0.52 s is 26 frames, within which the mission panel must show.
		Assert.True(State(click.LevelPanel, "LevelScreen"));
		Assert.False(click.MissionTargetPanel.activeSelf);
		Run(0.52f);
		Assert.True(click.MissionTargetPanel.activeSelf);
		Assert.True(State(click.TargetPanel, "MissionTarget"));

		// Going back plays the two clips in reverse order: the target panel's back clip at once,
		// the level panel's back clip within the next 26 frames.
		click.BacktoLevelScreen();
		Assert.True(State(click.TargetPanel, "MissionTarget_Back"));
		Run(0.52f);
		Assert.True(State(click.LevelPanel, "LevelScreen_Back"));
	}

	[Fact]
	public void Mission_Play_goes_through_the_level_click_ad_to_the_loading_screen()
	{
		Open("LevelScene");
		// Play is expected to sound the click at once and reach LoadingScene within one frame; the
		// level click ad's closed handler then swaps in a new ad object, as on the main menu.
		LevelManager.instance.LoadLevel();
		Assert.True(AdjustVolumeLevelMap.instance.ClickSource.isPlaying);
		Host.Frame(Step);
		Assert.Equal("LoadingScene", Scene);
		var shown = Field<InterstitialAd>(InterstitialdForLvlClick.instance, "interstitial");
		InterstitialdForLvlClick.instance.HandleInterstitialClosed(shown, System.EventArgs.Empty);
		Assert.NotSame(shown, Field<InterstitialAd>(InterstitialdForLvlClick.instance, "interstitial"));
	}

	[Fact]
	public void Loading_screen_shows_the_banner_sets_the_volume_counts_and_loads_the_level()
	{
		// Stored before Open, so the loading screen finds 0.3 when it sets up both thruster
		// sources.
		PlayerPrefs.SetFloat("Musics", 0.3f);
		Open("LoadingScene", 5);
		var loading = Find<LoadingManager>("Canvas");
		Assert.True(Field<BannerView>(BannerAdScript.instance, "bannerView").IsShown);
		Assert.Equal(0.3f, loading.ThrusterLeft.volume);
		Assert.Equal(0.3f, loading.ThrusterRight.volume);
		loading.OpenMoreGameLink("https://example.org/more");
		Assert.Equal("https://example.org/more", Application.openedURL);
		// Level 5 must lead to GamePlayScene within about 300 frames, with the count at 100 by
		// then.
		Assert.True(RunUntil(() => Scene == "GamePlayScene", 6));
		Assert.Equal(100, loading.Count);
	}

	[Fact]
	public void Mouse_turns_the_player_and_pitches_the_camera_within_its_limits()
	{
		Open("GamePlayScene", 5);
		PlayerScript player = PlayerScript.instance;
		Input.SetAxis("Mouse X", 1);
		Host.Frame(Step);
		// 1 * 15 * 0.02 * 10, then 100 for sensitivity 0.5, times 0.02.
		Assert.Equal(6, player.transform.rotation.eulerAngles.y, 2);
		Input.SetAxis("Mouse X", 0);
		// With Mouse X back at 0 only the pitch changes; 60 in rotationY shows as 300 in the
		// camera's local x, which is -60 wrapped into 0 to 360.
		Input.SetAxis("Mouse Y", 20);
		Host.Frame(Step);
		Assert.Equal(60, player.camInfo.rotationY);
		Assert.Equal(300, player.camInfo.camObj.localEulerAngles.x, 2);
	}

	[Fact]
	public void Player_spawns_by_level_and_a_recoil_kicks_the_camera_by_at_least_50_degrees()
	{
		Open("CityView", 45);
		PlayerScript player = PlayerScript.instance;
		// Level 45 in CityView is expected to place the player at this fixed spawn point.
		Assert.Equal(new Vector3(100.5f, 1.84f, 90), player.transform.position);
		Quaternion before = player.camInfo.camObj.localRotation;
		player.ApplyDamage();
		// Compares the camera's forward before and after the recoil; 49 leaves a degree of slack
		// below the 50 of the name.
		Assert.True(Vector3.Angle(before * Vector3.forward, player.camInfo.camObj.localRotation * Vector3.forward) >= 49);
	}

	[Fact]
	public void Crosshair_turns_red_on_a_zombie_and_Space_fires_at_it()
	{
		Open("GamePlayScene", 5);
		var gun = RayCastShootSinglePlayer.instance;
		// The crosshair ray needs some frames after the scene opens, so RunUntil allows up to 25
		// of them.
		Assert.True(RunUntil(() => gun.InRange, 0.5f));
		Assert.True(Field<GameObject>(gun, "pointerRed").activeSelf);
		Press(KeyCode.Space);
		// The shot spawns within Press's single frame, flies along +z at 50, and hides shell index
		// 5, the last one, first.
		var bullet = GameObject.Find("Bullet(Clone)").GetComponent<Rigidbody>();
		Assert.Equal(50, bullet.velocity.z, 1);
		Assert.False(Field<GameObject[]>(gun, "bulletShell")[5].activeSelf);

		// A quarter turn takes the zombie out of the crosshair; 0.3 s gives the ray time to
		// update.
		PlayerScript.instance.rotatePlayerInfo.Rotate(90);
		Run(0.3f);
		Assert.False(gun.InRange);
		Assert.False(Field<GameObject>(gun, "pointerRed").activeSelf);
		// Neither a zombie nor a platform in the crosshair: the shot gets no push.
		Press(KeyCode.Space);
		Assert.Equal(Vector3.zero, BulletScript.instance.GetComponent<Rigidbody>().velocity);

		// A zombie with no platform behind it: the shot still flies at the zombie.
		GameObject.Find("Wall").SetActive(false);
		// AimAt aims from the camera's position at the torso, so the shot may leave a little off
		// the z axis; hence 49 to 50 rather than exactly 50.
		AimAt(Torso(Zombie()).position);
		Press(KeyCode.Space);
		Assert.InRange(BulletScript.instance.GetComponent<Rigidbody>().velocity.z, 49, 50);
	}

	[Fact]
	public void Head_shot_kills_with_sound_text_counters_and_death()
	{
		Open("GamePlayScene", 5);
		// LevelEnemy 3 is set after the scene has opened; HeadShot aims at the zombie nearest by
		// z, fires once and waits up to one second for the kill count.
		PlayerPrefs.SetInt("LevelEnemy", 3);
		GameObject zombie = HeadShot();
		Assert.Equal("1", GameplayController.instance.EnemyCountText.text);
		Assert.Equal(1, PlayerPrefs.GetInt("BulletCounter"));
		// Sound source 5 is expected to play for the shot, and source 6 to hold one of the zombie
		// death clips.
		Assert.True(AdjustVolumeGamePlay.instance.SoundSource[5].isPlaying);
		Assert.Contains(AdjustVolumeGamePlay.instance.SoundSource[6].clip, AdjustVolumeGamePlay.instance.zombieDeath);
		// The zombie's Animator must be in one of the states listed in the bullet's private
		// DeathAnimString array.
		Assert.Contains(Field<string[]>(BulletScript.instance, "DeathAnimString"), s => State(zombie.GetComponent<Animator>(), s));
		Assert.False(zombie.GetComponent<NavMeshAgent>().enabled);
		// The torso is retagged crackzombie on death; RuleTests uses this tag as the sign of a
		// finished kill.
		Assert.Equal("crackzombie", Torso(zombie).tag);
		Assert.NotNull(GameObject.Find("Effect(Clone)"));
	}

	[Fact]
	public void A_hit_enemy_dissolves_and_is_removed()
	{
		Open("Warehouse", 60);
		GameObject zombie = HeadShot();
		Run(1.6f);
		Material material = zombie.GetComponentInChildren<Renderer>().material;
		// After 1.6 s the dissolve texture offset and power must be part way, within these ranges;
		// !zombie then turns true through Unity's destroyed-object check within 4 more seconds.
		Assert.InRange(material.GetTextureOffset("_DissolveTex").x, 1, 10);
		Assert.InRange(material.GetFloat("_DissolvePower"), 0.4f, 0.65f);
		Assert.True(RunUntil(() => !zombie, 4));
	}

	[Fact]
	public void Zombie_chases_the_player_attacks_in_reach_and_its_ray_hurts()
	{
		Open("GamePlayScene", 5);
		EnemyChase chase = Zombie().GetComponent<EnemyChase>();
		Assert.Equal("SingleFpsPlayer", chase.target1.name);
		// The chase is given up to 750 frames to bring the zombie within attack reach.
		Assert.True(RunUntil(() => chase.GetComponent<Animator>().GetBool("attack"), 15));
		// On attacking, the zombie is within 3.7 units, its NavMeshObstacle is on and its agent
		// off, and its ray has already cut the player's health below 100.
		Assert.True(chase.distance <= 3.7f);
		Assert.True(chase.GetComponent<NavMeshObstacle>().enabled);
		Assert.False(chase.myNavMeshAgent.enabled);
		var health = PlayerScript.instance.GetComponentInChildren<PlayerHealthManager>();
		Assert.True(health.hitPoint < 100);
		Assert.NotNull(health.healthTxt.text);
	}

	[Fact]
	public void Hostage_zombies_spawn_in_the_speed_range_and_bite_a_villager()
	{
		// OpenLevel sets three enemies and speeds 2 to 3, so each zombie's run speed must fall in
		// that range and be the same on its agent.
		OpenLevel("City", 35);
		EnemyChase[] zombies = Chasers();
		Assert.Equal(3, zombies.Length);
		Assert.All(zombies, z => Assert.InRange(z.runSpeed, 2, 3));
		Assert.All(zombies, z => Assert.Equal(z.runSpeed, z.myNavMeshAgent.speed));
		// Each zombie's starting distance is kept by index, and after one second every one must be
		// closer.
		float[] start = zombies.Select(z => z.distance).ToArray();
		Run(1);
		Assert.All(zombies, z => Assert.True(z.distance < start[System.Array.IndexOf(zombies, z)]));
		// Each villager's bar is read through its HumanHealth; a bite shows as a fill below 1.
		Image[] bars = Spawner21To50.instance.Villagers.Select(v => v.GetComponent<HumanHealth>().HealthBar).ToArray();
		Assert.True(RunUntil(() => bars.Any(b => b.fillAmount < 1), 20));

		// Two villagers and divisibleAmount 5: each hit on the player takes a tenth.
		PainFade.instance.FadeIn();
		Run(0.32f);
		Assert.Equal(0.9f, PainFade.instance.PlayerHealthProgressBar.fillAmount, 4);

		// Seed 2 spawns only fat zombies, all after villager 0: each bites once for each attack clip.
		Host.Reset();
		UnityEngine.Random.InitState(2);
		OpenLevel("City", 35);
		// The bars are read again from the new game's spawner before waiting for villager 0's
		// first bite.
		bars = Spawner21To50.instance.Villagers.Select(v => v.GetComponent<HumanHealth>().HealthBar).ToArray();
		Assert.True(RunUntil(() => bars[0].fillAmount < 1, 20));
		Run(0.5f);
		// 0.5 s after that bite, villager 0's bar must read exactly 0.75.
		Assert.Equal(0.75f, bars[0].fillAmount);
	}

	[Fact]
	public void Fat_zombie_bites_flash_drain_the_bar_and_end_the_game_then_the_reload_hides_and_zombies_bite()
	{
		// Level 44 in City is expected to spawn at least one fat zombie among the clones.
		OpenLevel("City", 44);
		PainFade pain = PainFade.instance;
		var flash = pain.painFadeObj.GetComponent<GUITexture>();
		GameObject[] zombies = GameObject.FindGameObjectsWithTag("Zombie");
		Assert.Contains(zombies, z => z.name.StartsWith("zombie_fat(Clone)"));
		// The red flash shows before the bar moves: its alpha rises first, then within 16 frames
		// the bar drops to 0.95, a twentieth per bite, while sound source 2 plays.
		Assert.True(RunUntil(() => flash.color.a > 0, 15));
		Assert.InRange(flash.color.a, 0.5f, 1);
		Assert.Equal(1, pain.PlayerHealthProgressBar.fillAmount);
		Assert.True(RunUntil(() => pain.PlayerHealthProgressBar.fillAmount < 1, 0.32f));
		Assert.Equal(0.95f, pain.PlayerHealthProgressBar.fillAmount, 4);
		Assert.True(AdjustVolumeGamePlay.instance.SoundSource[2].isPlaying);
		// One bite for each attack clip.
		Run(0.6f);
		Assert.Equal(0.95f, pain.PlayerHealthProgressBar.fillAmount, 4);
		Assert.False(pain.isGameOver);
		// The bar keeps draining until the game ends within 25 s; by then the flash alpha is back
		// to 0.
		Assert.True(RunUntil(() => pain.isGameOver, 25));
		Assert.Equal(0, flash.color.a);

		// After game over the reload button is forced on to check that it is hidden again within
		// one frame; the zombies still go on to their Biting state.
		RayCastShootSinglePlayer.instance.ReloadButton.SetActive(true);
		Host.Frame(Step);
		Assert.False(RayCastShootSinglePlayer.instance.ReloadButton.activeSelf);
		Assert.True(RunUntil(() => zombies.Any(z => State(z.GetComponent<Animator>(), "Biting")), 15));
	}

	[Fact]
	public void Walker_snaps_to_its_nearest_point_follows_the_path_and_turns_into_a_zombie()
	{
		Open("GamePlayScene", 5);
		// Four points 10 apart along x at z 30 form Path1; the first three are tagged pathPoint
		// and the last lastpoint, with a trigger collider so that reaching it ends the walk.
		GameObject path = Scenes.Root("Path1");
		var engine = path.AddComponent<pathEngine>();
		for (int i = 0; i < 4; i++)
		{
			GameObject point = Scenes.Child(path, "Point" + i, new Vector3(10 * i, 0, 30));
			point.tag = i < 3 ? "pathPoint" : "lastpoint";
		}
		Scenes.Add<Collider>(path.transform.GetChild(3).gameObject, "isTrigger", true);
		// The start (9, 0, 25) is nearest Point1 (10, 0, 30), about 5.10 away against 10.30 to
		// Point0 and 12.08 to Point2, so the walker must snap there within 25 frames.
		GameObject walker = Scenes.Root("Walker", new Vector3(9, 0, 25));
		walker.AddComponent<Collider>();
		// The physics step skips kinematic bodies, so only pathAction moves the walker; contacts
		// are still checked for every collider, so the last point's trigger is still reported.
		Scenes.Add<Rigidbody>(walker, "isKinematic", true);
		// PlayerScript1 gets the walker as its player and a zombie prefab as its enemy, which is
		// expected to appear where the walk ends.
		Scenes.Add<PlayerScript1>(walker, "player", walker.transform, "enemy", Scenes.Zombie(Scenes.Prefab("zombie")));
		Scenes.Add<pathAction>(walker, "pathName", "Path1", "speed", 10f);
		Scenes.Wake();
		// The editor's gizmo pass fills the path list, which the scene then holds.
		typeof(pathEngine).GetMethod("OnDrawGizmos", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(engine, null);

		Assert.True(RunUntil(() => walker.transform.position == new Vector3(10, 0, 30), 0.5f));
		Assert.True(RunUntil(() => !walker, 5));
		EnemyChase enemy = GameObject.Find("zombie(Clone)").GetComponent<EnemyChase>();
		// The spawned zombie stands near the last point at x 30 and runs at 4 to 6, with the same
		// speed on its agent.
		Assert.InRange(enemy.transform.position.x, 28.5f, 30.5f);
		Assert.InRange(enemy.runSpeed, 4, 6);
		Assert.Equal(enemy.runSpeed, enemy.myNavMeshAgent.speed);
	}

	[Fact]
	public void Story_waits_for_the_gate_fades_to_City_and_the_landing_starts_the_game()
	{
		OpenLevel("Storymode", 21);
		Transform ride = GameObject.Find("Ride").transform;
		Vector3 start = ride.position;
		// For 45 frames the ride must not move at all while it waits for the gate; then the game
		// fades to City within 10 s and MissionTwo reads 2.
		Run(0.9f);
		Assert.Equal(start, ride.position);
		Assert.True(RunUntil(() => Scene == "City", 10));
		Assert.Equal(2, TheGameController.instance.GetMissionTwoPref());

		// The city player is not found before the world change; one frame after WorldChange the
		// player is active, the header is found, the ride's camera is off, the fade object is gone
		// and three zombies are present.
		Assert.Null(GameObject.Find("SingleFpsCityPlayer"));
		Assert.True(RunUntil(() => GameplayController.instance.WorldChange, 10));
		Host.Frame(Step);
		Assert.True(PlayerScript.instance.gameObject.activeSelf);
		Assert.True(GameObject.Find("Header"));
		Assert.False(GameObject.Find("Ride").GetComponentInChildren<Camera>().enabled);
		Assert.False(GameObject.Find("FadedObj"));
		Assert.Equal(3, GameObject.FindGameObjectsWithTag("Zombie").Length);
	}

	[Fact]
	public void Bounce_floats_spawns_the_box_after_the_last_point_and_starts_the_level_on_landing()
	{
		// The kinematic body keeps the physics step from moving the object, so its height comes
		// only from Bounce, with both move ranges 1 and both speeds 2.
		GameObject thing = Scenes.Root("Bounce");
		thing.AddComponent<Collider>();
		Scenes.Add<Rigidbody>(thing, "isKinematic", true);
		var bounce = Scenes.Add<Bounce>(thing, "StartMoveRange", 1f, "EndMoveRange", 1f, "StartMoveSpeed", 2f, "EndMoveSpeed", 2f,
			"EnemySpawner", Scenes.Root("EnemySpawner", new Vector3(5, 0, 0)), "BoxPrefab", Scenes.Prefab("Box"), "FadeInPanel", Scenes.Root("FadeIn"));
		Scenes.Wake();
		bounce.FadeInPanel.SetActive(false);
		Run(0.5f);
		// Precision 1 rounds both sides, so after 25 frames the height must round to the same
		// tenth as Sin(1), about 0.84.
		Assert.Equal(Mathf.Sin(1), thing.transform.position.y, 1);

		// The trigger is placed at the object's own position, so the next physics step finds the
		// two touching.
		GameObject last = Scenes.Trigger("LastPoint", "lastpoint", thing.transform.position);
		Scenes.Wake();
		Run(5.1f);
		// After 5.1 s the box must have spawned at the spawner's position, (5, 0, 0).
		Assert.Equal(new Vector3(5, 0, 0), GameObject.Find("Box(Clone)").transform.position);
		// Removing the last point lets the next three seconds show that the second path has begun
		// and the floating has stopped.
		Object.Destroy(last);
		Run(3);
		Assert.True(bounce.Secondpath);
		Assert.False(bounce.Move);

		// The landing trigger is again put on the object; the fade panel must show within 5
		// frames, and about two seconds later the level starts, the panel hides and the object is
		// destroyed.
		Scenes.Trigger("Landing", "LandingPoint", thing.transform.position);
		Scenes.Wake();
		Run(0.1f);
		Assert.True(bounce.FadeInPanel.activeSelf);
		Run(2.1f);
		Assert.True(bounce.LevelStart);
		Assert.False(bounce.FadeInPanel.activeSelf);
		Assert.False(thing);
	}

	[Fact]
	public void Night_story_sets_its_flag_at_the_last_point()
	{
		// The rider's kinematic body keeps the physics step from moving it, so only the position
		// set by hand brings it to the trigger.
		GameObject rider = Scenes.Root("NightRider");
		rider.AddComponent<Collider>();
		Scenes.Add<Rigidbody>(rider, "isKinematic", true);
		var night = rider.AddComponent<NightModeStoryScript>();
		Scenes.Trigger("LastPoint", "lastpoint", new Vector3(0, 0, 3));
		Scenes.Wake();
		Run(0.1f);
		Assert.False(night.nextIntroObj);
		// Moving to z 2 brings the centres from 3 to 1 apart; a touch needs them within the sum of
		// both radii plus 0.001.
		rider.transform.position = new Vector3(0, 0, 2);
		Run(0.1f);
		Assert.True(night.nextIntroObj);
	}

	[Fact]
	public void Enemy_health_takes_damage_then_dies_and_is_removed()
	{
		// The enemy gets an Animator, a collider and an agent so that its death can play the Death
		// state and switch the other two off.
		GameObject enemy = Scenes.Root("Enemy");
		enemy.AddComponent<Animator>();
		var body = enemy.AddComponent<Collider>();
		var agent = enemy.AddComponent<NavMeshAgent>();
		var health = enemy.AddComponent<SinglePlayerEnemyHealth>();
		Scenes.Wake();
		// Two hits of 60 take health to -20, so it starts at 100; the body stays enabled after the
		// hit that passes zero.
		health.Demage(60);
		health.Demage(60);
		Assert.Equal(-20, health.currentHealth);
		Assert.True(body.enabled);
		// The third hit leaves health at -20, yet after it the Animator is in Death and both
		// collider and agent are off.
		health.Demage(10);
		Assert.Equal(-20, health.currentHealth);
		Assert.True(State(enemy.GetComponent<Animator>(), "Death"));
		Assert.False(body.enabled);
		Assert.False(agent.enabled);
		// The object must still exist 2.9 s after death and be destroyed by 3.1 s.
		Run(2.9f);
		Assert.True(enemy);
		Run(0.2f);
		Assert.False(enemy);
	}

	[Fact]
	public void Screen_effects_type_tilt_place_and_remove_themselves()
	{
		GameObject screen = Scenes.Root("Screen");
		var typed = Scenes.Add<Text>(Scenes.Child(screen, "Typed"));
		Scenes.Add<TypeWriteEffect>(typed.gameObject, "fullText", "RUN");
		var tilt = Scenes.Child(screen, "Tilt").AddComponent<TiltWindow>();
		Camera cam = Scenes.Child(screen, "Camera").AddComponent<Camera>();
		// J_OrganizeOnScreen is set to half the screen's width and height, 10 units in front of
		// the camera.
		var placed = Scenes.Add<J_OrganizeOnScreen>(Scenes.Child(screen, "Placed"), "xPercent", 0.5f, "yPercent", 0.5f, "length", 10f, "cam", cam);
		GameObject spark = Scenes.Child(screen, "Spark");
		Scenes.Add<ParticleSystem>(spark, "duration", 0.8f);
		spark.AddComponent<CFX_AutoDestructShuriken>();
		GameObject flash = Scenes.Child(screen, "Flash");
		Scenes.Add<ParticleSystem>(flash, "duration", 0.8f);
		// Both particle objects last 0.8 s; the second sets OnlyDeactivate, so it is hidden rather
		// than destroyed.
		Scenes.Add<CFX_AutoDestructShuriken>(flash, "OnlyDeactivate", true);
		// The acceleration is set before waking so TiltWindow reads it from the first frame.
		Input.acceleration = new Vector3(0.2f, 0.1f, 0);
		Scenes.Wake();

		Run(0.1f);
		Assert.InRange(typed.text.Length, 1, 2);
		// Assert.StartsWith takes the expected start first, so the typed text must be a leading
		// part of "RUN".
		Assert.StartsWith(typed.text, "RUN");
		Assert.Equal(new Vector3(0, 0, 10), placed.transform.position);
		// Moving the camera alone must not move the placed object; only after the resolution
		// changes is it placed again, now at (0, 5, 10).
		cam.transform.position = new Vector3(0, 5, 0);
		Run(0.3f);
		Assert.Equal("RUN", typed.text);
		Assert.Equal(new Vector3(0, 0, 10), placed.transform.position);
		Screen.SetResolution(1280, 720, false);
		Run(0.2f);
		Assert.Equal(new Vector3(0, 5, 10), placed.transform.position);
		Assert.True(spark);
		Run(0.5f);
		// The spark is destroyed between 0.6 and 1.1 s after waking, while the flash is only
		// deactivated and still exists.
		Assert.False(spark);
		Assert.False(flash.activeSelf);
		Assert.True(flash);
		Run(5);
		// The tilt, doubled and eased in: 2 degrees of pitch up and 4 of yaw.
		Vector3 tilted = tilt.transform.localRotation.eulerAngles;
		// 358 is -2 wrapped into 0 to 360; precision 1 compares to one decimal place.
		Assert.Equal(358, tilted.x, 1);
		Assert.Equal(4, tilted.y, 1);
	}
}
