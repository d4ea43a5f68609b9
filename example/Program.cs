/*
 * Drives the level from text. Main builds a Level, then reads standard input line by line until it
 * ends or the game quits, splitting each line into words. Command turns the first word into an
 * input change or a Level action and returns false for anything it cannot carry out, which Main
 * echoes back. Only wait moves time; after it, Print writes a snapshot of the game and clears the
 * audio sources' played lists, so each snapshot names only the sounds since the one before.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// The start: builds the level, then plays it from commands on standard input, one a line, and
/// after each wait prints what the screen shows. Its one argument is the PlayerPrefs file.
/// </summary>
public static class Program
{
	/// <summary>
	/// Names shown for GameManager.State by its value, so their order must match: 0 is Run and 3 is
	/// Success.
	/// </summary>
	static readonly string[] states = { "Run", "Pause", "GameOver", "Success" };

	public static void Main(string[] args)
	{
		Level level = new Level(args.Length > 0 ? args[0] : "prefs.txt");
		string line;
		while (!Engine.Quit && (line = Console.ReadLine()) != null)
		{
			// A null separator splits on any whitespace and the option drops empty words, so "
			// wait   1 " gives ["wait", "1"]. Blank lines and lines starting with # are skipped
			// without complaint.
			string[] w = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			if (w.Length > 0 && !w[0].StartsWith("#") && !Command(level, w)) Console.WriteLine("can't read: " + line);
		}
		if (Engine.Quit) Console.WriteLine("the game quit");
	}

	/// <summary>
	/// The invariant culture reads "0.5" the same way under every locale.
	/// </summary>
	static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	static bool Command(Level level, string[] w)
	{
		// Malformed commands end as false. A missing word gives IndexOutOfRangeException, a bad
		// number FormatException, and an unknown key name ArgumentException. An unknown gun name
		// gives index -1, and an unknown object in send gives a null reference. An unknown first
		// word falls out of the switch to the same false.
		try
		{
			switch (w[0])
			{
				case "wait":
					level.Wait(Number(w[1]));
					Print(level);
					return true;
				case "key":
					// Keys and the mouse button added here stay held until release clears them.
					Input.keys.Add(Enum.Parse<KeyCode>(w[1]));
					return true;
				case "mouse":
					Input.mousePosition = new Vector3(Number(w[1]), Number(w[2]), 0);
					Input.buttons.Add(0);
					return true;
				case "touch":
					// A touch replaces any earlier one, so only one is held at a time.
					Input.touches = new[] { new Touch { position = new Vector2(Number(w[1]), Number(w[2])) } };
					return true;
				case "release":
					Input.keys.Clear();
					Input.buttons.Clear();
					Input.touches = new Touch[0];
					return true;
				case "gun":
					level.TakeUp(level.GunList[Array.IndexOf(new[] { "pistol", "shotgun", "auto" }, w[1])]);
					return true;
				case "send":
					// The optional fourth word is passed as a float; without it the message gets
					// null.
					GameObject.Find(w[1]).SendMessage(w[2], w.Length > 3 ? (object)Number(w[3]) : null);
					return true;
				case "hit":
					// With no third word, or one naming no object, the hit carries no direction.
					level.Hit(int.Parse(w[1]), w.Length > 2 ? GameObject.Find(w[2]) : null);
					return true;
				case "mute":
					// Any word other than on or off is rejected, leaving isMute unchanged.
					if (w[1] != "on" && w[1] != "off") return false;
					GameManager.isMute = w[1] == "on";
					return true;
			}
		}
		catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException || e is NullReferenceException) { }
		return false;
	}

	static void Print(Level level)
	{
		Animation view = level.MainCam.GetComponent<Animation>();
		string clip = new[] { "Walk", "Squat", "Die" }.FirstOrDefault(view.IsPlaying);
		gunfire gun = level.GunList.FirstOrDefault(g => g.gameObject.activeSelf);
		AudioSource music = level.Sources[0];
		// Sounds are gathered from every source and then cleared, so each print lists only what
		// played during the last wait.
		string sounds = string.Join(", ", level.Sources.SelectMany(s => s.played).Select(c => c.name));
		foreach (AudioSource s in level.Sources) s.played.Clear();
		// Effects are the copies of the two prefabs now in the scene; inactive ones are marked
		// off.
		string effects = string.Join(", ", Engine.Scene.Where(g => g.name == "FloorSpark" || g.name == "BombFlash").Select(g => g.name + (g.activeSelf ? "" : " (off)")));

		Console.WriteLine("-- {0:F2} s  state {1}{2}", Time.time, states[GameManager.State], Time.timeScale == 0 ? " (time stopped)" : "");
		Console.WriteLine("player {0} {1}  clip {2}{3}", level.Player.transform.position, playerstate.mPlayerState,
			clip ?? "-", clip == null ? "" : string.Format(" at {0:F2} s{1}", view[clip].time, view[clip].speed < 0 ? " backwards" : ""));
		Console.WriteLine("camera {0}  rect {1}  weapon camera {2}", level.MainCam.transform.localEulerAngles,
			level.MainCam.GetComponent<Camera>().rect, level.WeaponCam.transform.localEulerAngles);
		// The hit mark maps the y angle from 0..360 to -180..180: 270 gives (450 % 360) - 180 =
		// -90. The red flash shows 0 once its time has gone negative.
		Console.WriteLine("health {0} (bar {1:F2})  bombs {2}  money {3}  kills {4}  red flash {5:F2}  hit mark {6:F0}", playerstate.health,
			level.State.healthbar.value, level.State.bombshu.text, level.State.jinqianshu.text, level.State.killed.text,
			Math.Max(0, PlayerHealth.hitEffectTime), (level.Health.directionalTexture.transform.localEulerAngles.y + 180) % 360 - 180);
		// The icons count is the number of the Magazine's children.
		Console.WriteLine("{0}: ammo {1}/{2}  icons {3}  {4}  crosshair {5}  joystick {6}", gun ? gun.name : "-", playerstate.ammoleft,
			playerstate.ammo, level.Magazine.transform.GetChildCount(), gun && gun.isloading ? "reloading" : "ready",
			(Vector2)level.Crosshair.transform.localPosition, (Vector2)level.Joystick.transform.localPosition);
		Console.WriteLine("music {0} {1}  listener {2}  sounds: {3}", music.clip ? music.clip.name : "-", music.isPlaying ? "playing" : "silent",
			level.Player.GetComponent<AudioListener>().enabled ? "on" : "off", sounds == "" ? "-" : sounds);
		Console.WriteLine("miss {0}  achievement {1}  game over {2}  effects: {3}", level.UI.miss.activeSelf ? "shown" : "-",
			level.UI.achievementText.gameObject.activeSelf ? level.UI.achievementText.text : "-",
			level.UI.gameOverPanel.activeSelf ? string.Format("kills {0} headshots {1} money {2}", level.UI.killedText.text,
				level.UI.headshotText.text, level.UI.jinqianText.text) : "-", effects == "" ? "-" : effects);
	}
}
