using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game through the example's host, with its own saved values and expansion folder,
// and fails a test on any error that a script logs.
public abstract class GameTest : System.IDisposable
{
	protected readonly string dir = Path.Combine(Path.GetTempPath(), "game-test-" + System.Guid.NewGuid());
	protected readonly List<string> log = new List<string>();

	protected GameTest()
	{
		Directory.CreateDirectory(Path.Combine(dir, "obb"));
		Host.Start(Path.Combine(dir, "prefs"), Path.Combine(dir, "obb"));
		Debug.logger = log.Add;
	}

	public void Dispose() { Directory.Delete(dir, true); }

	protected void Frames(int n)
	{
		for (; n > 0; n--) Engine.Frame();
		Assert.DoesNotContain(log, line => line.StartsWith("Error"));
	}

	// Sends a command as the example does and checks it found its object.
	protected void Do(string command) { Assert.DoesNotContain("no active object", Host.Run(command)); }

	// Loads a level with the given saved car, as the game would reach it.
	protected void Go(string level, string car = "Lada")
	{
		if (car != null) PlayerPrefs.SetString("PlayerCar", car);
		Application.LoadLevel(level);
		Frames(2);
	}

	protected static GameObject Find(string name) { return GameObject.Find(name); }
	protected static T Get<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }
	protected static string Text(string name) { return Get<UILabel>(name).text; }
	protected static bool Played(string sound) { return Get<AudioSource>(sound).plays > 0; }
	protected static WayLevel Way { get { return Get<WayLevel>("_Level"); } }
	protected static UpgradesAndShaders Upgrades(string car = "Lada") { return Get<UpgradesAndShaders>(car); }
}
