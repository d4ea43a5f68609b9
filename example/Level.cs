/*
 * Builds the playable scene by hand in the constructor. It resets the engine and opens the prefs
 * file, then creates the objects in a fixed order, each under its parent, adds the game's scripts
 * and points their fields at one another, so every reference exists before any frame runs. The
 * public fields keep the objects and scripts that the host reads and drives. Wait steps frames,
 * while TakeUp and Hit act only through SetActive and SendMessage.
 */
using System;
using UnityEngine;

/// <summary>
/// The level as its scene holds it: each script of src/ where the game uses it, with the values the
/// inspector gives. Clips, textures and prefabs are blank placeholders. Also the host's few actions.
/// </summary>
public class Level
{
	public GameObject Player, MainCam, WeaponCam, Guns, Crosshair, Joystick, Magazine, BombParent, Floor, DemoCamera;
	public GameObject SparkPrefab, FlashPrefab;
	public GameObject[] Zombies = new GameObject[2];
	public GameManager Game;
	public SceneManager Stages;
	public playerstate State;
	public UIManager UI;
	public PlayerHealth Health;
	public gunfire Pistol, Shotgun, Auto;
	/// <summary>
	/// Holds the guns in the order pistol, shotgun, auto; Program's gun command picks by that
	/// order, and Print reports the first one whose object is active.
	/// </summary>
	public gunfire[] GunList;
	/// <summary>
	/// Index 0 is the music source on the GameManager object and 1 is the player's voice. Entries 2
	/// to 4 stay null until the gun loop fills them, so Program.Print, which reads every entry,
	/// must only run after the constructor.
	/// </summary>
	public AudioSource[] Sources;

	public Level(string prefs)
	{
		// Reset ends by opening PlayerPrefs with null, so the file named here has to be opened
		// after it. Reset must also come before any object is created, since it destroys every
		// object already listed.
		Engine.Reset();
		PlayerPrefs.Open(prefs);

		GameObject gm = Add("GameManager", null);
		AudioSource music = gm.AddComponent<AudioSource>();
		Game = gm.AddComponent<GameManager>();
		// Music clips last 120 seconds; every other clip takes Clip's default of 1.
		Game.backMusic1 = Clip("backMusic1", 120);
		Game.backMusic2 = Clip("backMusic2", 120);
		Game.backMusic3 = Clip("backMusic3", 120);
		Game.bigDoorOpen = Clip("bigDoorOpen");
		Game.smallDoorOpen = Clip("smallDoorOpen");
		Game.doorShake = Clip("doorShake");
		Game.windowBroken = Clip("windowBroken");
		// Thirty entries each; entry i reads "Achievement i" and pays 10 × i, so
		// ShowAchievementUI(3) adds 30 to the player's money and entry 0 pays nothing.
		Game.achievementInfo = new string[30];
		Game.achievementReward = new int[30];
		for (int i = 0; i < 30; i++)
		{
			Game.achievementInfo[i] = "Achievement " + i;
			Game.achievementReward[i] = 10 * i;
		}

		GameObject sm = Add("SceneManager", null);
		Stages = sm.AddComponent<SceneManager>();
		// Each point is a child of the SceneManager object at height 0, with a yaw in degrees, so
		// Stage2 sits at (5, 0, 5) facing 90. SceneManager indexes squatPoints with the number of
		// the point just reached, so it needs one entry per stage point; here the player crouches
		// only at Stage2.
		Stages.stagePoints = new[] { Point(sm, "Stage1", 0, 5, 0), Point(sm, "Stage2", 5, 5, 90), Point(sm, "Stage3", 5, 12, 0) };
		Stages.squatPoints = new[] { false, true, false };

		Player = Add("Player", null);
		Player.tag = "Player";
		Player.AddComponent<CharacterController>();
		PlayerControl control = Player.AddComponent<PlayerControl>();
		control.WalkStep = 3;
		control.RunStep = 5;
		control.rotateSpeed = 3;
		Health = Player.AddComponent<PlayerHealth>();
		Health.redWindow = new Texture { name = "redWindow" };
		Health.redFlashTime = 0.5f;
		Health.directionalFlashTime = 1;
		Health.hitSounds = new[] { Clip("hit1"), Clip("hit2") };
		Health.deathSound = Clip("death");
		Player.AddComponent<AudioListener>();
		AudioSource voice = Player.AddComponent<AudioSource>();
		Game.player = Player;

		// The main camera hangs 1.5 above the player's origin and moves with it. The weapon camera
		// and the gun holder below are its children, so they turn with the view.
		MainCam = Add("MainCamera", Player, 0, 1.5f, 0);
		MainCam.tag = "MainCamera";
		MainCam.AddComponent<Camera>();
		Animation view = MainCam.AddComponent<Animation>();
		// Program.Print looks for exactly these three clip names on the main camera when it
		// reports what is playing.
		view.AddClip(new AnimationClip { length = 1 }, "Walk");
		view.AddClip(new AnimationClip { length = 0.5f }, "Squat");
		view.AddClip(new AnimationClip { length = 2 }, "Die");
		MainCam.AddComponent<DeathEffects>();
		camerarotate turn = MainCam.AddComponent<camerarotate>();
		turn.min = -60;
		turn.max = 60;
		camerarotatex pitch = MainCam.AddComponent<camerarotatex>();
		pitch.min = -20;
		pitch.max = 20;
		camerarotatez roll = MainCam.AddComponent<camerarotatez>();
		roll.min = -5;
		roll.max = 5;
		control.wCamera = MainCam;
		WeaponCam = Add("WeaponCamera", MainCam);
		Camera weaponCam = WeaponCam.AddComponent<Camera>();
		Guns = Add("Guns", MainCam);

		GameObject ui = Add("UI", null);
		Crosshair = Add("Crosshair", ui);
		DragCross drag = Crosshair.AddComponent<DragCross>();
		// UI positions are local to the UI object: the joystick sits at (-200, -120) and the
		// magazine at (350, -150).
		Joystick = Add("Joystick", ui, -200, -120);
		drag.yaogan = Joystick.AddComponent<UISprite>();
		drag.wcamera = weaponCam;
		UISprite small = Add("SmallCross", Crosshair).AddComponent<UISprite>();
		GameObject spinner = Add("ReloadRotate", Crosshair);
		UISprite reload = spinner.AddComponent<UISprite>();
		spinner.AddComponent<CFX2_AutoRotate>().speed = new Vector3(0, 0, -360);
		// The reload spinner starts hidden; the guns reach its sprite through reloadrotate.
		spinner.SetActive(false);
		UISprite spark = Add("Spark", Crosshair).AddComponent<UISprite>();
		Magazine = Add("Magazine", ui, 350, -150);
		BombParent = Add("BombParent", ui);
		// The direction mark is a bare object; Program.Print reports its y angle as the hit mark.
		Health.directionalTexture = Add("Direction", ui);

		// playerstate lives on the UI object and gets every label and followed object from the
		// lines below.
		State = ui.AddComponent<playerstate>();
		State.healthbar = Add("HealthBar", ui).AddComponent<UISlider>();
		State.healthtext = Label("HealthText", ui);
		State.zidanshu = Label("AmmoCount", ui);
		State.ammotext = Label("AmmoText", ui);
		State.bombshu = Label("BombCount", ui);
		State.jinqianshu = Label("Money", ui);
		State.killed = Label("Killed", ui);
		State.jinqianP = Label("MoneyP", ui);
		State.jinqianG = Label("MoneyG", ui);
		State.Count = Add("Count", ui).transform;
		State.Combo = Add("Combo", ui).transform;
		State.firecross = Crosshair;
		State.player = Player;
		State.mainCam = MainCam;
		State.shouqiang = Guns;

		UI = Add("UIManager", ui).AddComponent<UIManager>();
		UI.gameOverPanel = Add("GameOverPanel", ui);
		UI.killedText = Label("KilledCount", UI.gameOverPanel);
		UI.headshotText = Label("HeadshotCount", UI.gameOverPanel);
		UI.jinqianText = Label("MoneyCount", UI.gameOverPanel);
		// The game-over panel, the miss mark and the achievement text all start hidden. Print
		// shows each one only while it is active, and UIManager.Update hides the last two again
		// when their timers run out.
		UI.gameOverPanel.SetActive(false);
		UI.miss = Add("Miss", ui);
		UI.miss.AddComponent<UISprite>();
		UI.miss.SetActive(false);
		UI.achievementText = Label("AchievementText", ui);
		UI.achievementText.gameObject.SetActive(false);

		// Prefabs are kept out of the scene, so they run no scripts themselves; the guns get them
		// to copy.
		GameObject bullet = Engine.Prefab("Bullet");
		bullet.AddComponent<UISprite>().height = 20;
		SparkPrefab = Engine.Prefab("FloorSpark");
		SparkPrefab.AddComponent<CFX_ShurikenThreadFix>();
		SparkPrefab.AddComponent<CFX_AutodestructWhenNoChildren>();
		SparkPrefab.AddComponent<CFX_Demo_RandomDir>();
		// Sparks and Smoke are children of the spark prefab, which has no ParticleSystem of its
		// own, so the loop below gives the auto-destruct script to those two children only.
		Add("Sparks", SparkPrefab).AddComponent<ParticleSystem>().duration = 0.5f;
		Add("Smoke", SparkPrefab).AddComponent<ParticleSystem>().duration = 1;
		foreach (ParticleSystem p in SparkPrefab.GetComponentsInChildren<ParticleSystem>()) p.gameObject.AddComponent<CFX_AutoDestructShuriken>();
		FlashPrefab = Engine.Prefab("BombFlash");
		FlashPrefab.AddComponent<UISprite>();
		FlashPrefab.AddComponent<ParticleSystem>().duration = 0.5f;
		FlashPrefab.AddComponent<CFX_AutoDestructShuriken>();

		string[] names = { "Pistol", "Shotgun", "Auto" };
		int[] ids = { 0, 1, 3 };
		GunList = new gunfire[3];
		Sources = new AudioSource[] { music, voice, null, null, null };
		for (int i = 0; i < 3; i++)
		{
			GameObject go = Add(names[i], Guns);
			Animation a = go.AddComponent<Animation>();
			a.AddClip(new AnimationClip { length = 0.3f }, "Fire");
			a.AddClip(new AnimationClip { length = 1 }, "Reload");
			// Gun i's source fills Sources[i + 2]; the shotgun's, for example, goes to index 3.
			Sources[i + 2] = go.AddComponent<AudioSource>();
			// Every gun gets the same shared objects here; the lines after the loop then set what
			// differs.
			gunfire g = GunList[i] = go.AddComponent<gunfire>();
			g.gunId = ids[i];
			g.penetrateVal = 1;
			g.gfiresound = Clip(names[i] + "Fire");
			g.reloadsound = Clip("reload");
			g.buttonclick = Clip("click");
			g.bombSound = Clip("bomb");
			g.firecross = Crosshair;
			g.smallcross = small;
			g.reloadrotate = reload;
			g.spark = spark;
			g.onebullet = bullet;
			g.danjia = Magazine;
			g.weaponCam = weaponCam;
			g.particle_concrete = SparkPrefab;
			g.player = Player;
			g.bombParent = BombParent;
			g.bombWhite = FlashPrefab;
			g.mainCam = MainCam;
			// Only the pistol starts active; the other two wait for TakeUp.
			if (i > 0) go.SetActive(false);
		}
		Pistol = GunList[0];
		Shotgun = GunList[1];
		// The shotgun sprays 5 and has penetrateVal 0 instead of the loop's 1; the auto gun only
		// adds autofire.
		Shotgun.spraygun = true;
		Shotgun.spraynum = 5;
		Shotgun.penetrateVal = 0;
		Auto = GunList[2];
		Auto.autofire = true;

		// Two zombies in a line in front of the last stage point.
		for (int i = 0; i < 2; i++)
		{
			// Zombie i stands at (5, 0, 17 + 2i), that is at z 17 and z 19, beyond Stage3 at z 12.
			Zombies[i] = Add("Zombie" + (i + 1), null, 5, 0, 17 + 2 * i);
			// Body, head and leg are box colliders at heights 1.2, 2 and 0.3 within the zombie.
			// Only the body gets a BulletPenetration, and only the head gets a headshot.
			Part(Zombies[i], "Body", 1.2f, new Vector3(1, 1.2f, 0.4f)).AddComponent<BulletPenetration>();
			Part(Zombies[i], "Head", 2, new Vector3(0.4f, 0.4f, 0.4f)).AddComponent<headshot>();
			Part(Zombies[i], "Leg", 0.3f, new Vector3(0.4f, 0.6f, 0.4f));
		}
		Floor = Add("Floor", null, 0, -0.05f, 0);
		// The floor's box is 0.1 thick and centred at -0.05, so its top is at y 0. It sits on
		// layer 10, apart from the zombie parts on layer 11.
		Floor.layer = 10;
		Floor.AddComponent<Collider>().size = new Vector3(100, 0.1f, 100);

		DemoCamera = Add("DemoCamera", null, 0, 10, -10);
		DemoCamera.AddComponent<CFX_Demo_RotateCamera>().rotationCenter = Floor.transform;
	}

	/// <summary>
	/// The parent is set before the local position, so x, y and z are relative to the parent; with
	/// a null parent they are world coordinates.
	/// </summary>
	static GameObject Add(string name, GameObject parent, float x = 0, float y = 0, float z = 0)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	static AudioClip Clip(string name, float length = 1) { return new AudioClip { name = name, length = length }; }

	static UILabel Label(string name, GameObject parent) { return Add(name, parent).AddComponent<UILabel>(); }

	/// <summary>
	/// Places a stage point at (x, 0, z) under parent and turns it by turn degrees about y.
	/// </summary>
	static Transform Point(GameObject parent, string name, float x, float z, float turn)
	{
		GameObject go = Add(name, parent, x, 0, z);
		go.transform.localRotation = Quaternion.Euler(0, turn, 0);
		return go.transform;
	}

	static GameObject Part(GameObject zombie, string name, float y, Vector3 size)
	{
		GameObject go = Add(name, zombie, 0, y, 0);
		// "Head" gives the tag head, "Leg" gives leg, and any other name, such as "Body", is
		// Untagged. Every part goes on layer 11 with a box collider of the given size.
		go.tag = name == "Head" ? "head" : name == "Leg" ? "leg" : "Untagged";
		go.layer = 11;
		go.AddComponent<Collider>().size = size;
		return go;
	}

	/// <summary>
	/// Runs the frames of so many seconds, 60 a second, or until the game quits.
	/// </summary>
	public void Wait(float seconds)
	{
		// The frame count is rounded: with Step at 1/60, 0.5 s gives 30 frames and 0.005 s gives
		// none. The loop ends early once Engine.Quit is set.
		for (int i = (int)Math.Round(seconds / Engine.Step); i > 0 && !Engine.Quit; i--) Engine.Frame();
	}

	/// <summary>
	/// What a weapon button does: only that gun active, then changegun.
	/// </summary>
	public void TakeUp(gunfire gun)
	{
		// Every other gun is switched off and the chosen one on before changegun is sent to it; a
		// gun outside GunList leaves every listed gun off.
		foreach (gunfire g in GunList) g.gameObject.SetActive(g == gun);
		gun.SendMessage("changegun");
	}

	/// <summary>
	/// A zombie strikes the player: the damage, and the direction it came from.
	/// </summary>
	public void Hit(int damage, GameObject from)
	{
		// The damage goes as a one-element object array, not as a bare int.
		Player.SendMessage("ApplyDamage", new object[] { damage });
		if (from != null) Player.SendMessage("Direction", from.transform);
	}
}
