using System;
using System.IO;
using System.Numerics;
using ProgressBar;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Program;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

public class JobTests
{
	StringWriter output = new ();

	static T Get<T> (string name) => GameObject.Find (name).GetComponent<T> ();

	void Open (params string[] items)
	{
		Console.SetOut (output);
		Build (items);
		Frame ();
	}

	static void FacesCamera (string name)
	{
		var t = GameObject.Find (name).transform;
		// Forward must point at the origin, where the camera stands, to three decimals.
		Assert.Equal (1, Vector3.Dot (t.forward, Vector3.Normalize (-t.position)), 3);
	}

	[Fact]
	public void OpenMenu ()
	{
		PlayerPrefs.SetInt ("Score", 120);
		Open ();
		Assert.Equal ("SCORE : 120", Get<Text> ("Score").text);
		FacesCamera ("Monster");
		FacesCamera ("Canvas Exit");
		Assert.Equal (1, MathF.Abs (GameObject.Find ("Exit").transform.rotation.X), 3);
		Assert.False (Get<LineRenderer> ("Main Camera").enabled);
		Assert.Equal (0, Get<Image> ("Canvas_Pr").fillAmount);
		Open ();
		Assert.Equal ("", Get<Text> ("Score").text);
	}

	[Fact]
	public void GazeChoosesMode ()
	{
		Open ("Easy", "Hard");
		Do ("look Hard");
		Assert.StartsWith ("fill 0.50", Do ("wait 1"));
		// Calling ProgressWaiting again restarts the fill, so another second again reads 0.50; 1.1
		// s more loads level 2 with the gazed mode.
		Get<MenuVR> ("Main Camera").ProgressWaiting ();
		Assert.StartsWith ("fill 0.50", Do ("wait 1"));
		Assert.Equal ("loads level 2 | mode Hard", Do ("wait 1.1"));
	}

	[Fact]
	public void GazeLeavingNothingAheadAndExit ()
	{
		Open ("Easy");
		Do ("look Easy");
		Do ("wait 1");
		Do ("look Monster");
		Assert.StartsWith ("fill 0.00", Do ("wait 0.1"));
		// At z 101 the item lies past the 100-unit ray, so nothing is ahead, the fill stays 0 and
		// no mode is stored.
		GameObject.Find ("Easy").transform.position = new Vector3 (0, 0, 101);
		Do ("look Easy");
		Get<MenuVR> ("Main Camera").ProgressWaiting ();
		Assert.StartsWith ("fill 0.00 | mode  |", Do ("wait 2.1"));
		Do ("look Exit");
		Assert.Equal ("quits", Do ("wait 2.1"));
	}

	[Fact]
	public void BackTwiceInsideTheWindowQuits ()
	{
		Open ();
		Do ("back");
		// A second Escape 0.35 s later does not quit, but one within 0.25 s of the previous press
		// does.
		Do ("wait 0.35");
		Assert.NotEqual ("quits", Do ("back"));
		Do ("wait 0.25");
		Assert.Equal ("quits", Do ("back"));
	}

	[Fact]
	public void MusicPlaysAgain ()
	{
		Open ();
		Assert.EndsWith ("music on | bar 0 %", Do ("wait 1.5"));
	}

	[Fact]
	public void LaserHitLogs ()
	{
		Open ();
		Do ("hit");
		Assert.Contains ("Deydi", output.ToString ());
	}

	[Fact]
	public void ProgressBarFills ()
	{
		Open ();
		var bar = Get<ProgressRadialBehaviour> ("Progress");
		Do ("bar 50");
		// At ProgressSpeed 0.5 the shown value moves half the bar per second, so 0.5 s gives 25 %.
		Assert.EndsWith ("bar 25 %", Do ("wait 0.5"));
		Assert.Equal (0.25f, Get<Image> ("Progress").fillAmount, 3);
		Assert.False (bar.isPaused);
		Do ("inc 30");
		Do ("dec 20");
		Assert.Equal (60, bar.Value);
	}

	[Fact]
	public void BarStopsAtTargetClampsAndCompletesOnce ()
	{
		Open ();
		var bar = Get<ProgressRadialBehaviour> ("Progress");
		Do ("bar 45.5");
		Do ("wait 0.92");
		// 0.92 s at that speed would pass 0.46, but the transition stops at the 0.455 target.
		Assert.Equal (0.455f, bar.TransitoryValue, 4);
		Do ("bar 150");
		Assert.Equal (100, bar.Value);
		Do ("wait 1.5");
		Assert.True (bar.isDone && bar.isPaused);
		Do ("dec 200");
		Assert.Equal (0, bar.Value);
		Do ("wait 2.5");
		Do ("inc 150");
		Assert.Equal (100, bar.Value);
		Do ("wait 2.5");
		// Two lines, one for each rise to 100, show the listener fires once per completion rather
		// than every frame.
		Assert.Equal (2, output.ToString ().Split ("bar complete").Length - 1);
	}
}
