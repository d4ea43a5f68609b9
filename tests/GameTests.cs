/*
 * Drives the game through whole frames: each test sets static game state, Input fields or
 * PlayerPrefs, advances time with level.Wait or Engine.Frame, and checks the results in the
 * playerstate, GameManager and SceneManager statics, in animation states, transforms, UI and the
 * clips each AudioSource recorded. Shots and bombs are sent as messages to a gun, and a small
 * MonoBehaviour added to each zombie records the messages it gets. Because this state is static
 * and the tests change it, the assembly runs them one at a time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test plays a fresh level with empty PlayerPrefs through the stand-in's frame loop. The game
/// keeps its state in statics; those that no script resets start here as in a new run.
/// </summary>
public class GameTests
{
	/// <summary>
	/// xUnit builds a new GameTests for each test, so each test gets its own Level; field
	/// initializers run before the constructor body, so the level is built before the statics below
	/// are reset.
	/// </summary>
	readonly Level level = new Level(null);

	/// <summary>
	/// Restores statics that tests change and no game script resets, such as bombleft, which the
	/// bomb test lowers to 0, and rotating, which the orbit test turns off.
	/// </summary>
	public GameTests()
	{
		playerstate.bombleft = 3;
		playerstate.jinqian = 0;
		GameManager.isMute = false;
		DeathEffects.isshakeCamera = false;
		CFX_Demo_RotateCamera.rotating = true;
		DragCross.move = false;
	}

	// Stands in for a zombie's own script, which this code does not hold.
	class Zombie : MonoBehaviour
	{
		public readonly List<string> got = new List<string>();
		/// <summary>
		/// These receivers are reached by message name, so they may stay private; the first element
		/// of the damage array is the amount, which becomes the text checked, as in damage 60.
		/// </summary>
		void ApplyDamage(object[] arr) { got.Add("damage " + arr[0]); }
		void HeadShotDead(Vector3 at) { got.Add("head"); }
		void LegShot(object[] arr) { got.Add("leg"); }
	}

	/// <summary>
	/// Adds a recorder to each zombie in the order of level.Zombies, so z[0] records for
	/// level.Zombies[0].
	/// </summary>
	Zombie[] Receivers() { return level.Zombies.Select(z => z.AddComponent<Zombie>()).ToArray(); }

	/// <summary>
	/// Names of the clips the indexed source has played, in order, one-shots included; in these
	/// tests source 0 carries music and door sounds, 1 hit and death sounds, and 2 weapon sounds.
	/// </summary>
	List<string> Played(int source) { return level.Sources[source].played.Select(c => c.name).ToList(); }

	void Until(Func<bool> done)
	{
		// Runs at most 600 frames, stopping as soon as the condition holds; the assert after it
		// fails the test when the limit comes first.
		for (int i = 0; i < 600 && !done(); i++) Engine.Frame();
		Assert.True(done());
	}

	/// <summary>
	/// The last stage is scene index 3 with the player stopped; the shooting tests aim from there.
	/// </summary>
	void AtLastStage() { Until(() => level.Stages.currentScene == 3 && playerstate.mPlayerState == PlayerState.Stop); }

	void Aim(float y) { level.Crosshair.transform.localPosition = new Vector3(0, y, 0); }

	void Drag(float x, float y)
	{
		// The touch stays held on later frames until touches is set to an empty array, so a run of
		// Drag calls is one continuous drag.
		Input.touches = new[] { new Touch { position = new Vector2(x, y) } };
		Engine.Frame();
	}

	[Fact]
	public void PlayerWalksToEachStagePointCrouchingAtTheSecond()
	{
		Animation view = level.MainCam.GetComponent<Animation>();
		level.Wait(0.1f);
		Assert.Equal(PlayerState.Walk, playerstate.mPlayerState);
		Assert.True(view.IsPlaying("Walk"));
		// Forces running; 2.5 units in 0.5 s means the run covers 5 units a second.
		playerstate.mPlayerState = PlayerState.Run;
		Vector3 from = level.Player.transform.position;
		level.Wait(0.5f);
		Assert.Equal(2.5f, (level.Player.transform.position - from).magnitude, 0.05);
		Until(() => playerstate.mPlayerState != PlayerState.Run);
		Assert.Equal((1, PlayerState.Stop), (level.Stages.currentScene, playerstate.mPlayerState));
		// Reaching the second stage point sets scene 2 and crouches, playing Squat.
		Until(() => playerstate.mPlayerState == PlayerState.Squat);
		Assert.Equal(2, level.Stages.currentScene);
		Assert.True(view.IsPlaying("Squat"));
		Vector3 at = level.Player.transform.position;
		level.Wait(0.2f);
		Assert.Equal(PlayerState.Walk, playerstate.mPlayerState);
		// Standing up replays Squat at speed -1, and the player holds still while it does.
		Assert.Equal(-1, view["Squat"].speed);
		Assert.Equal(at, level.Player.transform.position);
		AtLastStage();
		Assert.InRange((level.Player.transform.position - level.Stages.stagePoints[2].position).magnitude, 0, 0.1f);
	}

	[Fact]
	public void TheStageWaitsWhileAZombieIsLeft()
	{
		// One listed zombie holds the stage: a whole second passes at scene 0 in Stop, and
		// clearing the list lets the player move on within 0.1 s.
		SceneManager.zombieList.Add(level.Zombies[0]);
		level.Wait(1);
		Assert.Equal(PlayerState.Stop, playerstate.mPlayerState);
		Assert.Equal(0, level.Stages.currentScene);
		SceneManager.zombieList.Clear();
		level.Wait(0.1f);
		Assert.Equal(1, level.Stages.currentScene);
	}

	[Fact]
	public void CameraTurnsStayWithinTheirClamps()
	{
		Transform cam = level.MainCam.transform;
		Input.keys.Add(KeyCode.D);
		// Eight seconds of D would turn far past the clamp, yet the yaw rests at 60 degrees. Pitch
		// clamps at 20 down and 20 up, which eulerAngles reports as 340, since its angles lie in 0
		// to 360.
		level.Wait(8);
		Assert.Equal(60, cam.localEulerAngles.y, 0.5);
		Input.keys.Clear();
		Input.keys.Add(KeyCode.S);
		level.Wait(3);
		Assert.Equal(20, cam.localEulerAngles.x, 0.5);
		Input.keys.Clear();
		Input.keys.Add(KeyCode.W);
		level.Wait(5);
		Assert.Equal(340, cam.localEulerAngles.x, 0.5);
		Input.keys.Clear();
		// Setting the roll out of range and waiting one short step shows it clamped: 30 becomes 5,
		// and -30 becomes 355, that is -5.
		cam.localEulerAngles = new Vector3(0, 0, 30);
		level.Wait(0.02f);
		Assert.Equal(5, cam.localEulerAngles.z, 0.5);
		cam.localEulerAngles = new Vector3(0, 0, -30);
		level.Wait(0.02f);
		Assert.Equal(355, cam.localEulerAngles.z, 0.5);
	}

	[Fact]
	public void KeysTurnTheCameraTheMouseAimsSpaceFiresAndEscapeQuits()
	{
		Input.keys.Add(KeyCode.A);
		level.Wait(1);
		// One second of A gives 350, that is -10 degrees of yaw.
		Assert.Equal(350, level.MainCam.transform.localEulerAngles.y, 0.5);
		Input.keys.Clear();
		// With the default 800 by 480 screen, the mouse at (1000, 100) lies 600 right of and 140
		// below the centre (400, 240); x is clamped to 400, giving (400, -140).
		Input.mousePosition = new Vector3(1000, 100, 0);
		Input.buttons.Add(0);
		level.Wait(0.1f);
		Assert.Equal(new Vector3(400, -140, 0), level.Crosshair.transform.localPosition);
		// Space fires one pistol round, taking ammo from 5 to 4.
		Input.keys.Add(KeyCode.Space);
		level.Wait(0.1f);
		Assert.Equal(4, playerstate.ammoleft);
		playerstate.bombleft = 2;
		playerstate.jinqian = 7;
		playerstate.killedzombie = 3;
		playerstate.health = 50;
		level.Wait(0.1f);
		// Within 0.1 s the HUD shows the new counts, and the bar shows health over 100: 50 gives
		// 0.5.
		Assert.Equal(new[] { "2", "7", "3" }, new[] { level.State.bombshu.text, level.State.jinqianshu.text, level.State.killed.text });
		Assert.Equal(0.5f, level.State.healthbar.value);
		Input.keys.Add(KeyCode.Escape);
		level.Wait(0.1f);
		Assert.True(Engine.Quit);
	}

	[Fact]
	public void AndroidTakesNoKeys()
	{
		// On Android even A and Escape are ignored: no quit and no yaw.
		Application.platform = RuntimePlatform.Android;
		Input.keys.Add(KeyCode.A);
		Input.keys.Add(KeyCode.Escape);
		level.Wait(0.5f);
		Assert.False(Engine.Quit);
		Assert.Equal(0, level.MainCam.transform.localEulerAngles.y, 0.01);
	}

	[Fact]
	public void ATouchDragAimsWithItsSpeedGainsAndPitchesTheWeaponCamera()
	{
		level.Wait(0.1f);
		// The first touch only marks where the drag starts. The moves of 1, 3 and 10 pixels that
		// follow are scaled by 1, 1.2 and 1.5, giving 1 + 3.6 + 15 = 19.6.
		Drag(100, 100);
		Drag(101, 100);
		Drag(104, 100);
		Drag(114, 100);
		Assert.Equal(1 + 3 * 1.2f + 10 * 1.5f, level.Crosshair.transform.localPosition.x, 0.01);
		// A 10-pixel move up gives 15 on y and pitches the weapon camera by -0.5 degrees (359.5);
		// the joystick sits at the touch less the screen centre: (114, 110) - (400, 240) = (-286,
		// -130).
		Drag(114, 110);
		Assert.Equal(15, level.Crosshair.transform.localPosition.y, 0.01);
		Assert.Equal(359.5f, level.WeaponCam.transform.localEulerAngles.x, 0.01);
		Assert.Equal(new Vector3(-286, -130, 0), level.Joystick.transform.localPosition);
		Vector3 aim = level.Crosshair.transform.localPosition;
		// A touch jumping to (600, 400) leaves the aim where it was.
		Drag(600, 400);
		Assert.Equal(aim, level.Crosshair.transform.localPosition);
		Drag(10, 110);
		// A 389-pixel move would pass the edge, so x is clamped at 400.
		Drag(399, 110);
		Assert.Equal(400, level.Crosshair.transform.localPosition.x);
		Input.touches = new Touch[0];
		// Letting go returns the joystick to its rest place at (-200, -120).
		level.Wait(0.02f);
		Assert.Equal(new Vector3(-200, -120, 0), level.Joystick.transform.localPosition);
	}

	[Fact]
	public void AShotSpendsARoundAndPiercesZombiesNearestFirstWithinItsBudget()
	{
		AtLastStage();
		Zombie[] z = Receivers();
		// One shot spends a round and an icon (5 to 4), plays PistolFire, and goes through both
		// zombies for 60 each, so no miss is shown.
		level.Pistol.SendMessage("fire");
		level.Wait(0.02f);
		Assert.Equal(4, playerstate.ammoleft);
		Assert.Equal(4, level.Magazine.transform.GetChildCount());
		Assert.Contains("PistolFire", Played(2));
		Assert.Equal(new[] { "damage 60" }, z[0].got);
		Assert.Equal(new[] { "damage 60" }, z[1].got);
		Assert.False(level.UI.miss.activeSelf);

		// A crate nearer than the zombies, made last so that RaycastAll lists it last.
		GameObject crate = new GameObject("Crate") { layer = 14 };
		// On layer 14 and with a BulletPenetration of 5, the crate stands nearer than the zombies
		// in the bullet's path.
		crate.transform.position = new Vector3(5, 1.5f, 14);
		crate.AddComponent<Collider>();
		BulletPenetration hard = crate.AddComponent<BulletPenetration>();
		hard.penetrateValue = 5;
		Zombie c = crate.AddComponent<Zombie>();
		// Each 1 s wait lets the fire delay pass before the next shot. The crate takes the hit and
		// z[0] gets nothing more, so the nearest hit counts first though the crate is listed last.
		level.Wait(1);
		level.Pistol.SendMessage("fire");
		Assert.Single(c.got);
		Assert.Single(z[0].got);
		// Without its BulletPenetration the crate is still hit, and z[0] still gets no second hit.
		UnityEngine.Object.Destroy(hard);
		level.Wait(1);
		level.Pistol.SendMessage("fire");
		Assert.Equal(2, c.got.Count);
		Assert.Single(z[0].got);
	}

	[Fact]
	public void AimedShotsTakeAHeadOnceALegAndSparkOnTheFloor()
	{
		AtLastStage();
		Zombie[] z = Receivers();
		headshot head = level.Zombies[0].GetComponentInChildren<headshot>();
		// At y 38 the crosshair is on the first zombie's head; the head part dies and is hidden at
		// once.
		Aim(38);
		level.Pistol.SendMessage("fire");
		Assert.True(head.isdead);
		Assert.False(head.gameObject.activeSelf);
		// Showing the head again and firing again still gives HeadShotDead only once, and nothing
		// reaches the second zombie.
		head.gameObject.SetActive(true);
		level.Wait(1);
		level.Pistol.SendMessage("fire");
		Assert.Equal(new[] { "head" }, z[0].got);
		Assert.Empty(z[1].got);
		// At -96 the shot meets a leg; at -230 it meets only the floor, which leaves one
		// FloorSpark and shows the miss mark.
		Aim(-96);
		level.Wait(1);
		level.Pistol.SendMessage("fire");
		Assert.Equal(new[] { "head", "leg" }, z[0].got);
		Assert.False(level.UI.miss.activeSelf);
		Aim(-230);
		level.Wait(1);
		level.Pistol.SendMessage("fire");
		Assert.Single(Engine.Scene, g => g.name == "FloorSpark");
		Assert.True(level.UI.miss.activeSelf);
	}

	[Fact]
	public void AShotThatCountsNothingShowsTheMissMarkAndIsSilentWhenMuted()
	{
		AtLastStage();
		GameManager.isMute = true;
		// At 200 the shot meets nothing; muted, it plays no PistolFire, and the miss mark is gone
		// within 0.6 s.
		Aim(200);
		level.Pistol.SendMessage("fire");
		Assert.True(level.UI.miss.activeSelf);
		Assert.DoesNotContain("PistolFire", Played(2));
		level.Wait(0.6f);
		Assert.False(level.UI.miss.activeSelf);
	}

	[Fact]
	public void AShotgunFiresItsPelletsForOneRound()
	{
		AtLastStage();
		Zombie[] z = Receivers();
		level.TakeUp(level.Shotgun);
		// One shotgun shot costs one round (4 to 3) and puts five pellets in the nearest zombie,
		// none in the one behind it.
		level.Shotgun.SendMessage("fire");
		Assert.Equal(3, playerstate.ammoleft);
		Assert.Equal(5, z[0].got.Count);
		Assert.Empty(z[1].got);
	}

	[Fact]
	public void AutofireShootsAtMostOncePerDelayWhileSecondFireIsOn()
	{
		level.Wait(0.1f);
		level.TakeUp(level.Auto);
		level.Auto.SendMessage("secondfireon");
		level.Wait(1);
		// One second with second fire on spends 4 or 5 of the auto gun's 30 rounds; once it is
		// off, none.
		Assert.InRange(30 - playerstate.ammoleft, 4, 5);
		level.Auto.SendMessage("secondfireoff");
		int left = playerstate.ammoleft;
		level.Wait(1);
		Assert.Equal(left, playerstate.ammoleft);
	}

	[Fact]
	public void AnEmptyMagazineReloadsAfterTheReloadTimeAndAFullOneDoesNot()
	{
		level.Wait(0.1f);
		// A reload on a full magazine does nothing; five shots 0.9 s apart empty it and start
		// loading, and within 1.8 s it holds five rounds and five icons again.
		level.Pistol.SendMessage("reload");
		Assert.False(level.Pistol.isloading);
		for (int i = 0; i < 5; i++)
		{
			level.Pistol.SendMessage("fire");
			level.Wait(0.9f);
		}
		Assert.True(level.Pistol.isloading);
		Assert.Equal(0, level.Magazine.transform.GetChildCount());
		level.Wait(1.8f);
		Assert.False(level.Pistol.isloading);
		Assert.Equal(5, playerstate.ammoleft);
		Assert.Equal(5, level.Magazine.transform.GetChildCount());
	}

	[Fact]
	public void ASavedGunLevelPicksItsStatsAndAGunKeepsItsRounds()
	{
		// Level 3 saved under gun1level gives the shotgun damage 26, delay 1.0, reload 2.0 and 6
		// rounds; the pistol keeps its 4 across the switch.
		PlayerPrefs.SetInt("gun1level", 3);
		level.Wait(0.1f);
		level.Pistol.SendMessage("fire");
		level.TakeUp(level.Shotgun);
		gunfire g = level.Shotgun;
		Assert.Equal((26, 1.0f, 2.0f, 6), (g.damage, g.firedelay, g.reloadtime, g.ammo));
		Assert.Equal(6, playerstate.ammoleft);
		level.TakeUp(level.Pistol);
		Assert.Equal(4, playerstate.ammoleft);
		level.Wait(0.02f);
		// The pistol's earlier icons go; the shotgun's stay, as nothing clears a gun put away.
		Assert.Equal(6 + 4, level.Magazine.transform.GetChildCount());
	}

	[Fact]
	public void ABombHitsEveryListedZombieFlashesAndShakesTheCamera()
	{
		level.Wait(0.1f);
		Zombie[] z = Receivers();
		SceneManager.zombieList.AddRange(level.Zombies);
		// A bomb costs one, sends 110 damage to each listed zombie, adds one child under
		// BombParent, plays bomb, and shakes the camera within 0.35 s. With none left it only
		// plays click.
		level.Pistol.SendMessage("bomb");
		Assert.Equal(2, playerstate.bombleft);
		Assert.All(z, r => Assert.Equal(new[] { "damage 110" }, r.got));
		Assert.Equal(1, level.BombParent.transform.GetChildCount());
		Assert.Equal(new[] { "bomb" }, Played(2));
		level.Wait(0.35f);
		Assert.True(DeathEffects.isshakeCamera);
		playerstate.bombleft = 0;
		level.Wait(0.5f);
		level.Pistol.SendMessage("bomb");
		Assert.Equal(new[] { "bomb", "click" }, Played(2));
		Assert.Equal(0, playerstate.bombleft);
		Assert.Single(z[0].got);
	}

	[Fact]
	public void HitsLowerHealthWithASoundAFadingFlashAndAMarkTowardTheStriker()
	{
		level.Wait(0.1f);
		// Two hits of 30, one with a striker and one without, take health from 100 to 40 but play
		// just one sound on source 1.
		level.Hit(30, level.Zombies[0]);
		level.Hit(30, null);
		Assert.Equal(40, playerstate.health);
		Assert.Single(Played(1));
		level.Wait(0.3f);
		// 0.3 s on, the flash time has fallen to 0.2, and the mark turns 10 to 25 degrees toward
		// the zombie.
		Assert.Equal(0.2f, PlayerHealth.hitEffectTime, 0.02);
		Assert.InRange(level.Health.directionalTexture.transform.localEulerAngles.y, 10, 25);
		// A hit of 100 stops at 0 and plays death; hits after death play nothing and leave the
		// flash time at 0.
		level.Hit(100, null);
		Assert.Equal(0, playerstate.health);
		Assert.Equal("death", Played(1).Last());
		level.Hit(10, null);
		Assert.Equal(2, Played(1).Count);
		Assert.Equal(0, PlayerHealth.hitEffectTime);
	}

	[Fact]
	public void DeathPlaysDieThenTheGameOverPanelCountsTheMatch()
	{
		level.Wait(0.1f);
		playerstate.killedzombie = 3;
		playerstate.headshot = 1;
		playerstate.jinqian = 60;
		// Death sets GameOver at once, plays Die and removes camerarotatez; the panel is still
		// hidden 1.9 s on and shown by 2.9 s, with the match counts and achievement 1.
		level.Hit(100, null);
		level.Wait(0.1f);
		Assert.Equal(GameState.GameOver, GameManager.State);
		Assert.True(level.MainCam.GetComponent<Animation>().IsPlaying("Die"));
		Assert.Null(level.MainCam.GetComponent<camerarotatez>());
		level.Wait(1.8f);
		Assert.False(level.UI.gameOverPanel.activeSelf);
		level.Wait(1);
		Assert.True(level.UI.gameOverPanel.activeSelf);
		Assert.Equal(new[] { "3", "1", "60" }, new[] { level.UI.killedText.text, level.UI.headshotText.text, level.UI.jinqianText.text });
		Assert.Contains(1, SceneManager.finishAchiev.Cast<int>());
	}

	[Fact]
	public void AShakeJittersTheViewportForHalfASecondAndResetPutsTheCameraBack()
	{
		level.Wait(0.1f);
		// A shake moves the viewport off (0, 0, 1, 1), and it is back 0.6 s on; reset zeroes the
		// camera's local rotation and position.
		level.MainCam.SendMessage("shake");
		level.Wait(0.1f);
		Assert.NotEqual(new Rect(0, 0, 1, 1), Camera.main.rect);
		level.Wait(0.5f);
		Assert.Equal(new Rect(0, 0, 1, 1), Camera.main.rect);
		level.MainCam.transform.localRotation = Quaternion.Euler(10, 20, 0);
		level.MainCam.SendMessage("reset");
		Assert.Equal(Quaternion.identity, level.MainCam.transform.localRotation);
		Assert.Equal(Vector3.zero, level.MainCam.transform.localPosition);
	}

	[Fact]
	public void PauseStopsTimeAndRunResumesIt()
	{
		level.Wait(0.5f);
		// Pause sets timeScale to 0 and the player stays put for a whole second; Run lets it move
		// again, and SetState sets a state directly.
		level.Game.Pause();
		Vector3 at = level.Player.transform.position;
		level.Wait(1);
		Assert.Equal(GameState.Pause, GameManager.State);
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(at, level.Player.transform.position);
		level.Game.Run();
		level.Wait(0.5f);
		Assert.Equal(GameState.Run, GameManager.State);
		Assert.NotEqual(at, level.Player.transform.position);
		level.Game.SetState(GameState.Success);
		Assert.Equal(GameState.Success, GameManager.State);
	}

	[Fact]
	public void MusicFollowsTheStageAndComesBackAfterMute()
	{
		// A listed zombie keeps the stage from moving on, so the music follows the scene set here:
		// 0 gives backMusic2, 1 backMusic1, 16 backMusic3, which is played only once.
		SceneManager.zombieList.Add(level.Zombies[0]);
		AudioSource music = level.Sources[0];
		AudioListener listener = level.Player.GetComponent<AudioListener>();
		level.Wait(0.2f);
		Assert.Equal(level.Game.backMusic2, music.clip);
		level.Stages.currentScene = 1;
		level.Wait(0.2f);
		Assert.Equal(level.Game.backMusic1, music.clip);
		level.Stages.currentScene = 16;
		level.Wait(0.5f);
		Assert.Equal(level.Game.backMusic3, music.clip);
		Assert.Single(Played(0), "backMusic3");
		// Mute turns off the listener and stops the music; unmuting turns both back on with the
		// same clip.
		GameManager.isMute = true;
		level.Wait(0.2f);
		Assert.False(listener.enabled);
		Assert.False(music.isPlaying);
		GameManager.isMute = false;
		level.Wait(0.2f);
		Assert.True(listener.enabled);
		Assert.True(music.isPlaying);
		Assert.Equal(level.Game.backMusic3, music.clip);
		// Each door and window sound plays once on the music source, in call order.
		level.Game.PlaySmallDoorOpen();
		level.Game.PlayBigDoorOpen();
		level.Game.PlayDoorShake();
		level.Game.PlayWinBroken();
		Assert.Equal(new[] { "smallDoorOpen", "bigDoorOpen", "doorShake", "windowBroken" }, Played(0).TakeLast(4));
	}

	[Fact]
	public void AchievementsUnlockOncePerSaveShowAndPay()
	{
		level.Wait(0.1f);
		playerstate.killedzombie = 1;
		playerstate.killedTotal = 400;
		// One kill unlocks 1 and a total of 400 unlocks 28 and 29; the second check adds none.
		// Each pays ten times its number, 10 + 280 + 290 = 580, is saved, and the text names the
		// last one.
		level.Game.CheckAchievement();
		level.Game.CheckAchievement();
		Assert.Equal(new[] { 1, 28, 29 }, SceneManager.finishAchiev.Cast<int>());
		Assert.Equal(10 + 280 + 290, playerstate.jinqian);
		Assert.Equal(1, PlayerPrefs.GetInt("Achievement28", 0));
		Assert.Equal("Achievement 29", level.UI.achievementText.text);
		level.Wait(0.1f);
		Assert.True(level.UI.achievementText.gameObject.activeSelf);
		// The text shows 0.1 s on and is hidden within 2 s more.
		level.Wait(2);
		Assert.False(level.UI.achievementText.gameObject.activeSelf);
	}

	[Fact]
	public void KillTotalsAreSavedAtOnceAndLoadedAtStartWhileDataResetClearsTheMatch()
	{
		// Totals saved before the first frame are loaded at start; each Add call saves its count
		// at once, so killedFat goes from 2 to 3.
		PlayerPrefs.SetInt("KilledTotal", 7);
		PlayerPrefs.SetInt("killedFat", 2);
		level.Wait(0.1f);
		Assert.Equal(7, playerstate.killedTotal);
		level.State.AddFat();
		level.State.AddNurse();
		level.State.AddPaient();
		level.State.AddDoctor();
		Assert.Equal(new[] { 3, 1, 1, 1 }, new[] { "killedFat", "killedNurse", "killedPatient", "killedDoctor" }.Select(k => PlayerPrefs.GetInt(k, 0)));
		playerstate.killedzombie = 5;
		playerstate.headshot = 2;
		playerstate.comboheadshot = 2;
		playerstate.health = 10;
		playerstate.getbomb = 1;
		playerstate.getpyxides = 1;
		// DataReset clears the match counts and sets health to 100, leaving the saved totals.
		level.State.DataReset();
		Assert.Equal(new[] { 0, 0, 0, 100, 0, 0 }, new[] { playerstate.killedzombie, playerstate.headshot, playerstate.comboheadshot, playerstate.health, playerstate.getbomb, playerstate.getpyxides });
		Assert.Equal(3, playerstate.killedFat);
	}

	[Fact]
	public void EffectsTurnAndOrbit()
	{
		GameObject spinner = level.Pistol.reloadrotate.gameObject;
		spinner.SetActive(true);
		// After 0.25 s the active spinner reads 270 degrees of roll.
		level.Wait(0.25f);
		Assert.Equal(270, spinner.transform.localEulerAngles.z, 0.5);
		Transform demo = level.DemoCamera.transform;
		Vector3 from = demo.position - level.Floor.transform.position;
		// The demo camera orbits the floor 30 degrees a second at a fixed distance, and stands
		// still once rotating is off.
		level.Wait(1);
		Vector3 to = demo.position - level.Floor.transform.position;
		Assert.Equal(30, Vector3.Angle(new Vector3(from.x, 0, from.z), new Vector3(to.x, 0, to.z)), 0.5);
		Assert.Equal(from.magnitude, to.magnitude, 0.01);
		CFX_Demo_RotateCamera.rotating = false;
		level.Wait(1);
		Assert.Equal(to, demo.position - level.Floor.transform.position);
	}

	[Fact]
	public void AFloorSparkHoldsEmissionAFrameThenClearsItselfAway()
	{
		GameObject spark = (GameObject)UnityEngine.Object.Instantiate(level.SparkPrefab, Vector3.zero, Quaternion.identity);
		ParticleSystem[] systems = spark.GetComponentsInChildren<ParticleSystem>();
		// A fresh spark starts with emission off and is turned only about y; one frame of 1/60 s
		// turns emission on.
		Assert.All(systems, p => Assert.False(p.enableEmission));
		Vector3 turn = spark.transform.eulerAngles;
		Assert.True(turn.x < 0.01f && turn.z < 0.01f && turn.y > 0);
		level.Wait(1 / 60f);
		Assert.All(systems, p => Assert.True(p.enableEmission));
		// By 1.1 s one child is left, and by 1.7 s the spark has destroyed itself, so it tests
		// false.
		level.Wait(1.1f);
		Assert.Equal(1, spark.transform.GetChildCount());
		level.Wait(0.6f);
		Assert.False(spark);

		// Set on the prefab before the copy is made, so the flash made from it is only deactivated
		// when done and still exists.
		level.FlashPrefab.GetComponent<CFX_AutoDestructShuriken>().OnlyDeactivate = true;
		GameObject flash = NGUITools.AddChild(level.BombParent, level.FlashPrefab);
		level.Wait(1.1f);
		Assert.True(flash);
		Assert.False(flash.activeSelf);
	}
}
