// The host's part: starts the game at level 0 on Android, as a phone would, then plays the
// engine's and NGUI's part for typed commands (touches, clicks, frames) until the input ends.
using System.Globalization;
using System.Text;
using UnityEngine;

public static class Host
{
	/// <summary>
	/// Everything Print and Log produce collects here until Flush hands it back, so each command's
	/// output comes back as one string.
	/// </summary>
	static StringBuilder output = new StringBuilder();
	/// <summary>
	/// Repeat-counting state for Log: the last logged line and how many identical copies followed
	/// it; Flush clears lastLog so counting never spans two commands.
	/// </summary>
	static string lastLog;
	static int repeats;

	// PLAYERPREFS_FILE names the saved values' file; EXPANSION_FOLDER the phone's expansion folder.
	public static void Main()
	{
		string folder = System.Environment.GetEnvironmentVariable("EXPANSION_FOLDER");
		// With no EXPANSION_FOLDER set, the folder is "sdcard/obb" under the working directory,
		// created if absent and assigned inside the call.
		if (folder == null) System.IO.Directory.CreateDirectory(folder = "sdcard/obb");
		Start(PlayerPrefs.path, folder);
		// Shows what loading the first level printed before any command is read.
		System.Console.Write(Flush());
		string line;
		while ((line = System.Console.ReadLine()) != null)
		{
			// Each command is echoed with "> " so the output that follows can be matched to it.
			System.Console.WriteLine("> " + line);
			System.Console.Write(Run(line));
		}
	}

	public static void Start(string prefsPath, string expansionFolder)
	{
		// Reset comes first, then the levels, builder, resources and logger, all before
		// LoadLevel(0), since loading "download" builds it through Scenes.Build and its logs must
		// already reach Log.
		Engine.Reset();
		PlayerPrefs.path = prefsPath;
		GooglePlayDownloader.ExpansionFolder = expansionFolder;
		Application.platform = RuntimePlatform.Android;
		Engine.levels = Scenes.Names;
		Engine.levelBuilder = Scenes.Build;
		Scenes.Register();
		Debug.logger = Log;
		Application.LoadLevel(0);
		Engine.Frame();
		Print("level " + Application.loadedLevelName);
	}

	// Runs one command and gives back what it printed.
	public static string Run(string line)
	{
		// Words are split on spaces with empty entries dropped, so "touch  1 2" still gives three
		// words; a blank line only returns pending output.
		string[] w = line.Split(new char[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return Flush();
		// Any exception, such as a missing word or an unparsable number, becomes one "error:" line
		// and the input loop goes on.
		try { Command(w); }
		catch (System.Exception e) { Print("error: " + e.Message); }
		return Flush();
	}

	static void Command(string[] w)
	{
		string verb = w[0];
		// "frames N" runs N engine frames, none for N of 0 or less, and reports the level only if
		// it differs after the batch from before it.
		if (verb == "frames")
		{
			string level = Application.loadedLevelName;
			for (int n = int.Parse(w[1]); n > 0; n--) Engine.Frame();
			if (level != Application.loadedLevelName) Print("level " + Application.loadedLevelName);
			return;
		}
		if (verb == "touch") { Input.Touch(Number(w[1]), Number(w[2])); return; }
		if (verb == "untouch") { Input.Untouch(); return; }
		// The word must be a KeyCode member name; an unknown name throws and is reported as an
		// error.
		if (verb == "key") { Input.ReleaseKey((KeyCode)System.Enum.Parse(typeof(KeyCode), w[1])); return; }
		if (verb == "prefs") { foreach (string p in PlayerPrefs.Dump()) Print(p); return; }
		if (verb == "show") { Show(w.Length > 1 ? w[1] : null); return; }

		// Every remaining verb needs an object name as its second word.
		if (w.Length < 2 || System.Array.IndexOf(new string[] { "click", "press", "release", "send", "move", "ground" }, verb) < 0) { Print("unknown command " + verb); return; }
		if (verb != "move" && verb != "ground") Engine.StartDue();
		GameObject g = GameObject.Find(w[1]);
		// Any null Find result gives this message.
		if (!g) { Print("no active object " + w[1]); return; }
		// send passes its optional fourth word as a float, otherwise null; move takes x y z and
		// optional seconds (default 1); ground takes force and slip.
		if (verb == "click") g.SendMessage("OnClick");
		else if (verb == "press" || verb == "release") g.SendMessage("OnPress", verb == "press");
		else if (verb == "send") g.SendMessage(w[2], w.Length > 3 ? (object)Number(w[3]) : null);
		else if (verb == "move") Move(g, new Vector3(Number(w[2]), Number(w[3]), Number(w[4])), w.Length > 5 ? Number(w[5]) : 1);
		else Ground(g, Number(w[2]), Number(w[3]));
		Print(verb + " " + w[1]);
	}

	/// <summary>
	/// Invariant culture, so "0.5" parses the same under any system locale.
	/// </summary>
	static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	// As the physics engine would carry a body there in that many seconds.
	static void Move(GameObject g, Vector3 to, float seconds)
	{
		// Velocity is displacement over time: from (0,0,0) to (-10,0,0) in 2 seconds gives
		// (-5,0,0). Only objects with a rigidbody get one.
		if (g.rigidbody) g.rigidbody.velocity = (to - g.transform.position) / seconds;
		g.transform.position = to;
	}

	// Sets the ground contact of the wheels under the object: the hit force and the forward slip.
	static void Ground(GameObject g, float force, float slip)
	{
		foreach (WheelCollider wc in g.GetComponentsInChildren<WheelCollider>())
		{
			wc.isGrounded = true;
			// The contact point is one radius below the wheel centre. The hit collider comes from
			// the object "Ground", which only race scenes build; elsewhere the lookup yields null,
			// the access throws and the command reports an error.
			wc.groundHit = new WheelHit { collider = GameObject.Find("Ground").collider, point = wc.transform.position - Vector3.up * wc.radius, force = force, forwardSlip = slip };
		}
	}

	static void Show(string name)
	{
		if (name == null)
		{
			Print("level " + Application.loadedLevelName);
			foreach (string label in GUI.labels) Print("gui label: " + label);
			return;
		}
		// Every object with exactly that name gets a line, so a shared name such as the 19
		// "StateLabel" labels gives 19 lines.
		foreach (GameObject g in Engine.Objects(true))
		{
			if (g.name != name) continue;
			StringBuilder s = new StringBuilder(name + (g.activeInHierarchy ? ": active" : ": inactive") + " at " + g.transform.position);
			// Components of children are gathered but skipped, so only g's own components are
			// described.
			foreach (Component c in g.GetComponentsInChildren<Component>(true))
			{
				if (c.gameObject != g) continue;
				if (c is UILabel) s.Append(", text \"" + ((UILabel)c).text + "\"");
				if (c is UISprite) s.Append(", alpha " + ((UISprite)c).alpha.ToString("0.00"));
				if (c is AudioSource) s.Append(((AudioSource)c).isPlaying ? ", playing" : ", silent");
				// Colour is added only when the renderer has at least one material.
				if (c is Renderer) s.Append(((Renderer)c).enabled ? ", shown" : ", hidden").Append(((Renderer)c).materials.Length > 0 ? " colour " + ((Renderer)c).material.color : "");
				if (c is ParticleSystem) s.Append(", emitted " + ((ParticleSystem)c).emitted);
				if (c is WheelCollider) s.Append(", motor torque " + ((WheelCollider)c).motorTorque.ToString("0") + ", brake torque " + ((WheelCollider)c).brakeTorque.ToString("0") + ", radius " + ((WheelCollider)c).radius.ToString("0.00"));
				if (c is CarSound) s.Append(", fuel " + ((CarSound)c).Fuel.ToString("0.0") + " of " + ((CarSound)c).MaxFuel + ", rpm " + ((CarSound)c).engineRPM.ToString("0") + (((CarSound)c).EngineStopped ? ", engine stopped" : ""));
				if (c is CarControl) s.Append(", motor max " + ((CarControl)c).motorMax.ToString("0.00") + ", grip " + ((CarControl)c).ForwardWheelFriction.grip.ToString("0.00") + ", gear " + ((CarControl)c).gearInput);
				if (c is UpgradesAndShaders) s.Append(", colours " + ((UpgradesAndShaders)c).Color1 + " " + ((UpgradesAndShaders)c).Color2 + " " + ((UpgradesAndShaders)c).Color3);
			}
			Print(s.ToString());
		}
	}

	// Debug.Log lines; a line repeated at once is counted, not printed again.
	static void Log(string line)
	{
		// Three identical logs in a row print the line once and then "(2 more times)".
		if (line == lastLog) { repeats++; return; }
		EndRepeats();
		lastLog = line;
		Print(line);
	}

	static void EndRepeats()
	{
		if (repeats > 0) output.AppendLine("  (" + repeats + " more times)");
		repeats = 0;
	}

	static void Print(string line)
	{
		// Ending repeats first keeps a count line right after the line it counts.
		EndRepeats();
		output.AppendLine(line);
	}

	static string Flush()
	{
		EndRepeats();
		// Clearing lastLog makes the first log of the next command print even if it equals the
		// last one.
		lastLog = null;
		string s = output.ToString();
		output.Clear();
		return s;
	}
}
