/*
 * Checks the game's rules one case at a time: table-driven facts loop over levels, settings or
 * damage values and compare a text, scene name or scale with the expected one, putting the input
 * into the compared tuple so a failure names its case. Facts that need a fresh game for each case
 * call Host.Reset inside the loop; the others keep one scene and change only the input. Several
 * facts steer the game through public methods such as GenerateBullet, HealthCount or ApplyDamage
 * instead of input, and read private state with Field.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The rules, branches and error paths that the jobs rest on.</summary>
public class RuleTests : GameTest
{
	[Fact]
	public void Mission_text_follows_the_level_bands()
	{
		Open("LevelScene");
		var click = Find<LevelClickContoller>("LevelClickContoller");
		click.TotalEnemy(6);
		click.MissionTime(45);
		// Pairs sit on band edges: 11 to 20 and 71 to 80 are survival, 31 to 40 hostages, 61 to 70
		// head shots, 81 to 90 timed head shots, and the levels just outside show the plain text;
		// survival shows the enemy count 6 as seconds, and only the timed band uses MissionTime
		// 45.
		foreach (var (level, text) in new[] {
			(10, "Shoot 6 Zombies"), (11, "Survive 6 Seconds"), (20, "Survive 6 Seconds"), (21, "Shoot 6 Zombies"),
			(31, "Shoot 6 Zombie and Save Hostages"), (40, "Shoot 6 Zombie and Save Hostages"), (41, "Shoot 6 Zombies"),
			(61, "Shoot 6 HeadShot"), (70, "Shoot 6 HeadShot"), (71, "Survive 6 Seconds"), (80, "Survive 6 Seconds"),
			(81, "Shoot 6 HeadShots In 45 Seconds"), (90, "Shoot 6 HeadShots In 45 Seconds"), (91, "Shoot 6 Zombies") })
		{
			click.LevelNumber(level);
			click.LoadLevel();
			Assert.Equal(text, click.TotalEnemyText.text);
		}
	}

	[Fact]
	public void Loading_screen_picks_the_scene_for_each_level_range()
	{
		// MissionTwo is stored before opening: level 21 goes to Storymode on 1 and City on 2,
		// while level 22 with 1 is expected to stay on LoadingScene.
		foreach (var (level, missionTwo, scene) in new[] {
			(1, 0, "GamePlayScene"), (20, 0, "GamePlayScene"), (21, 1, "Storymode"), (21, 2, "City"), (22, 1, "LoadingScene"),
			(50, 2, "City"), (51, 0, "Warehouse"), (60, 2, "Warehouse"), (90, 0, "Warehouse"), (91, 0, "CityView") })
		{
			Host.Reset();
			PlayerPrefs.SetInt("MissionTwo", missionTwo);
			Open("LoadingScene", level);
			// The result is not asserted, so a case that never leaves LoadingScene, as level 22
			// does, is still compared with its expected scene.
			RunUntil(() => Scene != "LoadingScene", 6);
			Assert.Equal((level, scene), (level, Scene));
		}
	}

	[Fact]
	public void Sensitivity_bands_scale_the_look_and_an_out_of_range_setting_keeps_the_last_band()
	{
		Open("MainMenu");
		Vector3 got = Vector3.zero;
		System.Action<Vector3> look = v => got = v;
		// The fact subscribes its own handler to catch the vector and removes it at the end.
		FPS_Event.OnInputRotationVector += look;
		// Bands run from 25 at 0 and 0.1 up to 200 at 0.9; the out-of-range 1.5 and -1 come after
		// 1 and expect 200, the same scale as the setting before them.
		foreach (var (sensitivity, scale) in new[] { (0f, 25f), (0.1f, 25f), (0.3f, 50f), (0.5f, 100f), (0.7f, 150f), (0.9f, 200f), (1f, 200f), (1.5f, 200f), (-1f, 200f) })
		{
			PlayerPrefs.SetFloat("Sensitivity", sensitivity);
			FPS_Event.InputRotationVector(new Vector3(1, 0, 0));
			// The expected x is the band's scale times Time.smoothDeltaTime, read at the moment of
			// the check.
			Assert.Equal((sensitivity, scale * Time.smoothDeltaTime), (sensitivity, got.x));
		}
		FPS_Event.OnInputRotationVector -= look;
	}

	[Fact]
	public void Touches_on_the_look_pad_turn_the_player_on_Android_and_the_mouse_does_not()
	{
		// Android is set before Open, replacing the LinuxPlayer set by the base constructor.
		Application.platform = RuntimePlatform.Android;
		Open("GamePlayScene", 5);
		var pad = PlayerScript.instance.GetComponent<ButtonRotateSinglePlayer>();
		Input.SetAxis("Mouse X", 1);
		Input.SetTouches(new Touch { fingerId = 3, position = new Vector2(960, 540), phase = TouchPhase.Began });
		Host.Frame(Step);
		// On Android the Mouse X of 1 does not turn the player; the began touch only claims finger
		// 3 for the pad.
		Assert.Equal(0, PlayerScript.instance.transform.rotation.eulerAngles.y);
		Assert.Equal(3, pad.btnInfo.fingerId);
		// A 60 pixel drag on a 1920 wide screen with divider 3 gives 10, times 100 * 0.02.
		Input.SetTouches(new Touch { fingerId = 3, deltaPosition = new Vector2(60, 0), phase = TouchPhase.Moved });
		Host.Frame(Step);
		Assert.Equal(20, PlayerScript.instance.transform.rotation.eulerAngles.y, 2);
		Input.SetTouches(new Touch { fingerId = 3, phase = TouchPhase.Ended });
		Host.Frame(Step);
		// Ending the touch sets the pad's finger id to 1111, the value it holds with no finger.
		Assert.Equal(1111, pad.btnInfo.fingerId);
	}

	[Fact]
	public void Magazine_holds_six_reload_waits_for_its_clip_and_a_full_magazine_does_not_reload()
	{
		Open("GamePlayScene", 5);
		var gun = RayCastShootSinglePlayer.instance;
		GameObject[] shells = Field<GameObject[]>(gun, "bulletShell");
		// A full magazine is not reloaded: Reloaded stays false.
		gun.ReloadGun();
		Assert.False(gun.Reloaded);

		// Six shots empty all six shells and show the reload button and text; a seventh adds no
		// bullet, so six Bullet-tagged objects remain.
		for (int i = 0; i < 6; i++) gun.GenerateBullet();
		Assert.All(shells, s => Assert.False(s.activeSelf));
		Assert.True(gun.IsReload);
		Assert.True(gun.ReloadButton.activeSelf);
		Assert.True(gun.Reload_Text.activeSelf);
		gun.GenerateBullet();
		Assert.Equal(6, GameObject.FindGameObjectsWithTag("Bullet").Length);

		// Reloading refills the shells and hides the button at once, but IsReload stays true for
		// 1.4 to 1.6 s; after that a shot hides shell 5 again.
		gun.ReloadGun();
		Assert.All(shells, s => Assert.True(s.activeSelf));
		Assert.False(gun.ReloadButton.activeSelf);
		Run(1.4f);
		Assert.True(gun.IsReload);
		Run(0.2f);
		Assert.False(gun.IsReload);
		gun.GenerateBullet();
		Assert.False(shells[5].activeSelf);
	}

	[Fact]
	public void Holding_fire_shoots_each_frame_and_the_last_enemy_shot_runs_in_slow_motion()
	{
		Open("GamePlayScene", 5);
		var gun = RayCastShootSinglePlayer.instance;
		GameObject[] shells = Field<GameObject[]>(gun, "bulletShell");
		// OnPointerDown with null holds fire; three frames give three shots, and 0.1 s after
		// release adds none, so shells 3 to 5 are hidden and 0 to 2 stay.
		LongPress.instance.OnPointerDown(null);
		Run(3 * Step);
		LongPress.instance.OnPointerUp(null);
		Run(0.1f);
		Assert.Equal(new[] { true, true, true, false, false, false }, shells.Select(s => s.activeSelf));

		// With Bulletcounter at 1 the next shot is the slow one: the bullet flies at 10 instead of
		// 50, time runs at half speed, hands and fire button hide, and the bullet camera shows
		// within 0.25 s.
		GameplayController.instance.Bulletcounter = 1;
		gun.GenerateBullet();
		Assert.Equal(10, BulletScript.instance.GetComponent<Rigidbody>().velocity.magnitude, 3);
		Assert.Equal(0.5f, Time.timeScale);
		Assert.All(Field<GameObject[]>(gun, "Hand"), h => Assert.False(h.GetComponent<SkinnedMeshRenderer>().enabled));
		Assert.False(GameplayController.instance.FireBtn.activeSelf);
		Run(0.25f);
		Assert.True(BulletScript.instance.BulletCamera.activeSelf);
	}

	[Fact]
	public void In_levels_1_to_10_the_last_enemy_takes_two_body_hits_and_others_one()
	{
		Open("GamePlayScene", 5);
		// With one enemy left the zombie is the last; a torso shot hides its mesh without a kill,
		// and the mesh shows again after one second.
		TheGameController.instance.SetLevelEnemy(1);
		GameObject last = Zombie();
		AimAt(Torso(last).position);
		Press(KeyCode.Space);
		Assert.True(RunUntil(() => GameplayController.instance.Bulletcounter == 1, 1));
		Assert.Equal(0, Kills);
		Assert.False(last.GetComponentInChildren<SkinnedMeshRenderer>().enabled);
		Run(1);
		Assert.True(last.GetComponentInChildren<SkinnedMeshRenderer>().enabled);
		// The bullet's side hears the hit first, so the body's HeadShoot sees the first hit and does not dissolve.
		Run(4);
		// After 4 s the zombie still exists, so a second torso shot must kill it and retag its
		// torso.
		Assert.True(last);
		AimAt(Torso(last).position);
		Press(KeyCode.Space);
		Assert.True(RunUntil(() => Kills == 1, 1));
		Assert.Equal("crackzombie", Torso(last).tag);

		// The finishing shot freezes the aim, so the other case starts anew.
		Host.Reset();
		Open("GamePlayScene", 5);
		// With three enemies left, a single torso shot must count the kill.
		TheGameController.instance.SetLevelEnemy(3);
		AimAt(Torso(Zombie()).position);
		Press(KeyCode.Space);
		Assert.True(RunUntil(() => Kills == 1, 1));
	}

	[Fact]
	public void Scenery_gets_a_bullet_hole_and_a_dead_body_only_bleeds()
	{
		Open("GamePlayScene", 5);
		GameObject zombie = HeadShot();
		Run(2.1f);
		// FindGameObjectsWithTag("Untagged") lists objects without a tag, and the effects already
		// present after the head shot are counted.
		int effects = GameObject.FindGameObjectsWithTag("Untagged").Count(g => g.name == "Effect(Clone)");

		AimAt(Torso(zombie).position);
		Press(KeyCode.Space);
		// The Bullet tag count reaching 0 shows the bullet is gone; the dead body gains exactly
		// one effect and the kill count stays 1.
		Assert.True(RunUntil(() => GameObject.FindGameObjectsWithTag("Bullet").Length == 0, 1));
		Assert.Equal(1, Kills);
		Assert.Equal(effects + 1, GameObject.FindGameObjectsWithTag("Untagged").Count(g => g.name == "Effect(Clone)"));

		// A 40 degree turn points past the zombies; the bullet must stop, made kinematic, beyond z
		// 50 with an effect at its exact position.
		PlayerScript.instance.rotatePlayerInfo.Rotate(40);
		Run(0.3f);
		Press(KeyCode.Space);
		Rigidbody bullet = GameObject.Find("Bullet(Clone)").GetComponent<Rigidbody>();
		Assert.True(RunUntil(() => bullet.isKinematic, 3));
		Assert.True(bullet.transform.position.z > 50);
		Assert.Contains(GameObject.FindGameObjectsWithTag("Untagged"), g => g.name == "Effect(Clone)" && g.transform.position == bullet.transform.position);
	}

	[Fact]
	public void Health_label_shows_the_band_and_stops_once_health_is_below_zero()
	{
		var health = new GameObject("Player").AddComponent<PlayerHealthManager>();
		health.healthTxt = new GameObject("Label").AddComponent<Text>();
		// Hit points start at 100: the damages take them to 80, 74, 50, 49, 25, 24 and -6, shown
		// as 90, 60, 60, 45, 45, 0 and 0.
		foreach (var (damage, label) in new[] { (20f, "90"), (6f, "60"), (24f, "60"), (1f, "45"), (24f, "45"), (1f, "0"), (30f, "0") })
		{
			health.ApplyDamage(damage);
			Assert.Equal(label, health.healthTxt.text);
		}
		Assert.Equal(-6, health.hitPoint);
		// Below zero, further damage leaves hit points unchanged.
		health.ApplyDamage(10);
		Assert.Equal(-6, health.hitPoint);
	}

	[Fact]
	public void Level_map_unlocks_to_the_stored_level_for_0_n_and_100()
	{
		// Nothing stored still unlocks level 1; a stored n unlocks n buttons with index n-1
		// current; 100 unlocks all.
		foreach (var (stored, unlocked, current) in new[] { (0, 1, 0), (5, 5, 4), (100, 100, 99) })
		{
			Host.Reset();
			PlayerPrefs.SetInt("LevelNumber", stored);
			Open("LevelScene");
			GameObject[] buttons = LevelManager.instance.LevelButtons;
			Assert.Equal(unlocked, buttons.Count(b => b.GetComponent<Button>().interactable));
			// The last unlocked button shows child 0 and hides child 1, and uses the unlock
			// sprite, except when only level 1 is unlocked.
			Assert.True(buttons[unlocked - 1].transform.GetChild(0).gameObject.activeSelf || unlocked == 1);
			Assert.False(buttons[unlocked - 1].transform.GetChild(1).gameObject.activeSelf && unlocked > 1);
			Assert.Equal(UnityEngine.Object.ReferenceEquals(buttons[unlocked - 1].GetComponent<Image>().sprite, LevelManager.instance.UnlockSprite), unlocked > 1);
			Assert.Equal(current, System.Array.FindIndex(buttons, b => b.GetComponentInChildren<Text>().GetComponent<Animator>().enabled));
			// One button gains the border clone as a fourth child, none at 100; the content offset
			// is 150 times the current index minus 100, so 500 for stored 5 and 0 at 100.
			Assert.Equal(stored == 100 ? 0 : 1, buttons.Count(b => b.transform.childCount == 4));
			Assert.Equal(stored == 100 ? 0 : 150 * current - 100, LevelManager.instance.contentPanel.anchoredPosition.y, 2);
		}
	}

	[Fact]
	public void City_zombies_without_villagers_run_at_their_own_speed()
	{
		// Level 47 has no villagers to set their speed, so each agent keeps the zombie's own run
		// speed, within OpenLevel's 2 to 3.
		OpenLevel("City", 47);
		EnemyChase[] zombies = Chasers();
		Assert.All(zombies, z => Assert.InRange(z.myNavMeshAgent.speed, 2, 3));
		Assert.All(zombies, z => Assert.Equal(z.runSpeed, z.myNavMeshAgent.speed));
	}

	[Fact]
	public void A_dead_villager_is_removed_and_only_its_zombies_pick_another_after_five_seconds()
	{
		// A seed where the first zombie chases villager 1 and the others villager 0.
		UnityEngine.Random.InitState(3);
		OpenLevel("City", 35);
		Spawner21To50 spawner = Spawner21To50.instance;
		EnemyChase[] zombies = Chasers();
		GameObject villager = spawner.Villagers[1];
		// PlayerPrefs, keyed by each zombie's name, hold the index of the villager it chases;
		// Chasers lists zombies in creation order, unlike Zombie, which sorts by z.
		Assert.Equal(new[] { 1, 0, 0 }, zombies.Select(z => PlayerPrefs.GetInt(z.name)));
		Animation animation = villager.GetComponent<Animation>();
		Collider body = villager.GetComponent<Collider>();
		// Four HealthCount calls kill villager 1; it must be destroyed within about 55 frames,
		// having played die with its collider off, and the spawner's list drops to one.
		for (int i = 0; i < 4; i++) villager.GetComponent<HumanHealth>().HealthCount();
		Assert.True(RunUntil(() => !villager, 1.1f));
		Assert.True(animation.IsPlaying("die"));
		Assert.False(body.enabled);
		Assert.Single(spawner.Villagers);
		Assert.Equal(new[] { false, true, true }, zombies.Select(z => z.enabled));
		// The other villager's zombies are not held busy.
		Assert.Equal(new[] { true, false, false }, zombies.Select(z => z.useMecanism));
		// After 5.1 s zombie 0 is enabled again, and 0.5 s later its distance must match villager
		// 0's within 0.1.
		Run(5.1f);
		// An Animator zombie, with no legacy walk clip, also goes on to pick a villager.
		EnemyChase zombie = zombies[0];
		Assert.Null(zombie.GetComponent<Animation>());
		Assert.True(zombie.enabled);
		Run(0.5f);
		Assert.Equal(Vector3.Distance(zombie.transform.position, spawner.Villagers[0].transform.position), zombie.distance, 0.1f);
	}

	[Fact]
	public void Villager_patrols_its_waypoints_and_pursues_the_player_seen_ahead_up_to_five_units()
	{
		// Zero enemies leaves the villager free to patrol.
		OpenLevel("City", 35, 0);
		GameObject human = Spawner21To50.instance.Villagers[0];
		GameObject[] waypoints = human.GetComponent<HumanPathFollow>().waypoint;
		Assert.True(RunUntil(() => Vector3.Distance(human.transform.position, waypoints[0].transform.position) < 5, 5));
		Assert.True(RunUntil(() => Vector3.Distance(human.transform.position, waypoints[1].transform.position) < 5, 10));

		Transform player = PlayerScript.instance.transform;
		// The player stands 9 units ahead on the villager's facing; after 4 s precision 0 rounds
		// the gap, so about 4.5 to 5.5 passes as 5.
		player.position = human.transform.position + human.transform.forward * 9;
		Run(4);
		Assert.Equal(5, Vector3.Distance(human.transform.position, player.position), 0);
	}
}
