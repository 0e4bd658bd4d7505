// Does the engine's part for the menu scene, on the stand-in in stubs/.
using System;
using System.Numerics;
using System.Reflection;
using ProgressBar;
using ProgressBar.Utils;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	/// <summary>
	/// Seconds per simulated frame, so "wait n" runs round(n / Step) frames; "wait 1.1" runs 55.
	/// </summary>
	const float Step = 0.02f;
	/// <summary>
	/// Collider that the gaze ray hit on the previous Frame; Build clears it so a rebuilt scene
	/// starts with nothing gazed.
	/// </summary>
	static Collider gazed;

	/// <summary>
	/// Ends the session once Application.Quit has run or any level other than the menu's level 1 is
	/// loaded.
	/// </summary>
	public static bool Over => Application.hasQuit || Application.loadedLevel != 1;

	/// <summary>
	/// The added collider is what lets the gaze ray in Frame hit this object.
	/// </summary>
	static GameObject Place (string name, float x, float y, float z)
	{
		var item = new GameObject (name);
		item.transform.position = new Vector3 (x, y, z);
		item.AddComponent<Collider> ();
		return item;
	}

	public static void Build (string[] items)
	{
		Application.LoadLevel (1);
		Application.hasQuit = false;
		gazed = null;
		new GameObject ("Score").AddComponent<Text> ();
		new GameObject ("Canvas_Pr").AddComponent<Image> ();
		new GameObject ("Canvas Exit").transform.position = new Vector3 (0, 2, -5);
		new GameObject ("Monster") { tag = "Monster" }.transform.position = new Vector3 (-3, 0, 5);
		Place ("Exit", 0, 0, -5);
		// Items sit in a row at z 5, at x 2, 4, 6 and so on.
		for (int i = 0; i < items.Length; i++)
			Place (items[i], 2 * i + 2, 0, 5);
		Place ("Laser", 0, -5, 0).AddComponent<Laser_Sil> ();
		var progress = new GameObject ("Progress");
		progress.AddComponent<Image> ();
		var bar = progress.AddComponent<ProgressRadialBehaviour> ();
		bar.AttachedText = progress.AddComponent<Text> ();
		bar.ProgressSpeed = 0.5f;
		bar.TriggerOnComplete = true;
		var complete = new OnCompleteEvent ();
		complete.AddListener (() => Console.WriteLine ("bar complete"));
		// The listener goes into the bar's non-public OnCompleteMethods field by reflection, and
		// each "bar complete" line marks one completion.
		typeof (ProgressRadialBehaviour).GetField ("OnCompleteMethods", BindingFlags.NonPublic | BindingFlags.Instance).SetValue (bar, complete);
		var camera = new GameObject ("Main Camera");
		camera.AddComponent<LineRenderer> ();
		// MenuVR's Awake and Start run on the first Frame, by which point every object above
		// exists.
		camera.AddComponent<MenuVR> ();
	}

	// The gaze pointer, then one engine frame.
	public static void Frame ()
	{
		var camera = GameObject.Find ("Main Camera").transform;
		var ahead = Physics.Raycast (new Ray (camera.position, camera.forward), out var hit, 100f) ? hit.collider : null;
		// Only a change of target acts: the bar goes back to default, and waiting restarts only
		// when the new target is a collider, so looking at empty space leaves it at default.
		if (ahead != gazed) {
			var menu = camera.GetComponent<MenuVR> ();
			menu.ProgressDefault ();
			if (ahead)
				menu.ProgressWaiting ();
			gazed = ahead;
		}
		PlayerLoop.Step (Step);
	}

	public static string Do (string command)
	{
		var words = command.Split (' ');
		// If the last word is not a number, as in "look Easy" or "back", n stays 0.
		float.TryParse (words[^1], out var n);
		var camera = GameObject.Find ("Main Camera");
		var bar = GameObject.Find ("Progress").GetComponent<ProgressRadialBehaviour> ();
		switch (words[0]) {
		case "look":
			camera.transform.LookAt (GameObject.Find (words[1]).transform);
			break;
		case "wait":
			// Stops early once Over is true, so no frame runs after a quit or a level change.
			for (int i = (int)MathF.Round (n / Step); i > 0 && !Over; i--)
				Frame ();
			break;
		case "back":
			Input.Release (KeyCode.Escape);
			Frame ();
			break;
		case "hit":
			GameObject.Find ("Laser").SendMessage ("OnCollisionEnter", new Collision ());
			break;
		case "bar":
			bar.Value = n;
			break;
		case "inc":
			bar.IncrementValue (n);
			break;
		case "dec":
			bar.DecrementValue (n);
			break;
		}
		var mode = " | mode " + PlayerPrefs.GetString ("GameMode");
		if (Over)
			return Application.hasQuit ? "quits" : "loads level " + Application.loadedLevel + mode;
		return $"fill {GameObject.Find ("Canvas_Pr").GetComponent<Image> ().fillAmount:0.00}{mode} | music {(camera.GetComponent<AudioSource> ().isPlaying ? "on" : "off")} | bar {bar.AttachedText.text}";
	}

	public static void Main (string[] args)
	{
		// The first argument is the stored score and the rest name menu items, as in "120 Easy
		// Hard".
		if (args.Length > 0)
			PlayerPrefs.SetInt ("Score", int.Parse (args[0]));
		// Math.Min keeps the range start at 0 when there are no arguments.
		Build (args[Math.Min (1, args.Length)..]);
		// One Frame runs the scripts' Awake and Start before the score text is printed.
		Frame ();
		Console.WriteLine (GameObject.Find ("Score").GetComponent<Text> ().text);
		string line;
		while (!Over && (line = Console.ReadLine ()) != null)
			Console.WriteLine (Do (line));
	}
}
