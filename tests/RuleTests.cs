/*
 * Pins down the game's rules one at a time: booting with or without the expansion file, the gear
 * logic behind the pedals, upgrade prerequisites and replacements, per-car saved upgrades and
 * colours, the friction curve maths, hydrolock depth, and unlocked levels and trophies that only
 * rise. Each class loads a level through GameTest, then drives it by host commands or calls the
 * game's methods directly.
 */
using UnityEngine;
using Xunit;

public class BootRuleTests : GameTest
{
	[Fact]
	public void ExpansionFileThereLoadsLevelOneWithoutPromptAndNoStorageShowsItsMessage()
	{
		// A one-byte file is enough for boot to skip the prompt and load start on the second
		// frame.
		System.IO.File.WriteAllBytes(System.IO.Path.Combine(dir, "obb", "main.1.obb"), new byte[1]);
		Application.LoadLevel(0);
		Frames(1);
		Assert.DoesNotContain("Please press button to download cache.", GUI.labels);
		Frames(1);
		Assert.Equal("start", Application.loadedLevelName);

		// Pointing the expansion folder at a directory that does not exist shows the storage
		// message and keeps the download level.
		GooglePlayDownloader.ExpansionFolder = System.IO.Path.Combine(dir, "none");
		Application.LoadLevel(0);
		Frames(3);
		Assert.Contains("External storage is not available!", GUI.labels);
		Assert.Equal("download", Application.loadedLevelName);
	}
}

public class GearRuleTests : GameTest
{
	/// <summary>
	/// Packs gear, motor and brake input so each step compares all three.
	/// </summary>
	static float[] State(CarControl cc) { return new float[] { cc.gearInput, cc.motorInput, cc.brakeInput }; }

	[Fact]
	public void PedalBReversesFromAStopBrakesWhileMovingAndAStoppedEngineGivesNoDrive()
	{
		Go("way1");
		WayLevel level = Way;
		CarControl cc = level.cc;
		// With user input off, the three inputs are left to SendInput.
		cc.readUserInput = false;
		Do("press Pedal_B");
		// From rest Pedal_B gives reverse with throttle; at 5 forward the same call brakes without
		// throttle and returns false.
		Assert.True(level.SendInput(cc, true, true));
		Assert.Equal(new float[] { -1, 1, 0 }, State(cc));
		cc.gearInput = 1;
		cc.rigidbody.velocity = cc.transform.forward * 5;
		Assert.False(level.SendInput(cc, true, true));
		Assert.Equal(new float[] { 1, 0, 1 }, State(cc));

		cc.rigidbody.velocity = Vector3.zero;
		Assert.False(level.SendInput(cc, false, true));
		Assert.Equal(new float[] { -1, 1, 0 }, State(cc));
		Do("release Pedal_B");
		level.SendInput(cc, false, false);
		Assert.Equal(new float[] { 0, 0, 0 }, State(cc));

		// Pedal_A gives forward throttle, and after StopEngine the motor input stays 0.
		Do("press Pedal_A");
		level.SendInput(cc, true, true);
		Assert.Equal(new float[] { 1, 1, 0 }, State(cc));
		level.StopEngine("hydrolock");
		level.SendInput(cc, true, true);
		Assert.Equal(0, cc.motorInput);
	}
}

public class UpgradeRuleTests : GameTest
{
	static string Card(int k) { return Find("Upgrade" + k).GetComponentsInChildren<UILabel>()[0].text; }

	[Fact]
	public void PrerequisitesKindsThatReplaceEachOtherAndMoney()
	{
		// 2750 pays for upgrades 6, 5, 4 and 7 and leaves 100, too little for 9.
		PlayerPrefs.SetInt("Money", 2750);
		Go("garage");
		Do("click BtnUpgrades");
		UpgradesAndShaders us = Upgrades();
		WheelCollider wheel = us.cc.WheelFL.getWheelCollider();
		// Bought without upgrade 5, upgrade 6 stays at status 1 with a card naming the missing
		// spring; once 5 is bought a second click installs it, status 3, with the wheel2 radius.
		Do("click Upgrade6");
		Assert.Equal(1, us.upgrades[6].status);
		Assert.Equal(2750 - us.upgrades[6].Price, Get<Level>("_Level").Money);
		Assert.True(Played("cash"));
		Assert.Equal("Need Offroad Spring", Card(6));
		Do("click Upgrade5");
		Do("click Upgrade6");
		Assert.Equal(3, us.upgrades[6].status);
		Assert.Equal(us.GetCurrentWheelRadius("wheel2"), wheel.radius);

		float motor = us.cc.motorMax;
		// Installing 7 drops 4 back to status 1, so the two replace each other, and motorMax takes
		// 7's TorqueK.
		Do("click Upgrade4");
		Do("click Upgrade7");
		Assert.Equal(new[] { 1, 3 }, new[] { us.upgrades[4].status, us.upgrades[7].status });
		Assert.Equal(motor * us.upgrades[7].TorqueK, us.cc.motorMax, 4);

		// Removing 5 also drops its dependent 6 to 1 and restores the wheel1 radius.
		Do("click Upgrade5");
		Assert.Equal(new[] { 1, 1 }, new[] { us.upgrades[5].status, us.upgrades[6].status });
		Assert.Equal(us.GetCurrentWheelRadius("wheel1"), wheel.radius);

		Assert.False(Played("error"));
		Do("click Upgrade9");
		Assert.True(Played("error"));
		Assert.Equal(0, us.upgrades[9].status);
		Assert.Equal(100, PlayerPrefs.GetInt("Money"));
	}
}

public class SaveRuleTests : GameTest
{
	[Fact]
	public void InstalledUpgradesAndColoursComeBackOnLoadForThatCarOnly()
	{
		// Upgrade 1 and two body colours set in the garage come back in way1, while Color2, never
		// set, keeps the prefab's default; the Beetle loads its own defaults without upgrade 1.
		PlayerPrefs.SetInt("Money", 1000);
		Go("garage");
		Do("click BtnUpgrades");
		float motor = Upgrades().cc.motorMax;
		Do("click Upgrade1");
		Assert.Equal(2, PlayerPrefs.GetInt("Lada_UpgradeStatus1"));
		Color c1 = new Color(0.25f, 0.5f, 0.75f), c3 = new Color(0.5f, 0.25f, 0);
		Upgrades().SetColor("body", "_Color", c1);
		Upgrades().SetColor("body", "_paintColor2", c3);

		Go("way1");
		UpgradesAndShaders us = Upgrades(), def = ((GameObject)Resources.Load("Lada")).GetComponent<UpgradesAndShaders>();
		Assert.Equal(3, us.upgrades[1].status);
		Assert.Equal(motor * us.upgrades[1].TorqueK, us.cc.motorMax, 4);
		Assert.Equal(new[] { c1, def.Color2, c3 }, new[] { us.Color1, us.Color2, us.Color3 });
		Assert.Equal(c1, us.reflectionMaterials[0].GetColor("_Color"));
		Assert.Equal(c3, us.reflectionMaterials[0].GetColor("_paintColor2"));

		Go("way1", "Beetle");
		us = Upgrades("Beetle");
		def = ((GameObject)Resources.Load("Beetle")).GetComponent<UpgradesAndShaders>();
		Assert.Equal(new[] { def.Color1, def.Color3 }, new[] { us.Color1, us.Color3 });
		Assert.Equal(0, us.upgrades[1].status);
	}
}

public class FrictionRuleTests : GameTest
{
	/// <summary>
	/// Blends the key from grip to drift as slip passes 1, over range: grip 1, drift 0.6 and range
	/// 1 at slip 1.5 give key 0.8.
	/// </summary>
	static float Force(float[] c, float grip, float range, float drift, float s)
	{
		float key = s <= 1 ? grip : s >= 1 + range ? drift : grip + (drift - grip) * (s - 1) / range;
		return CarWheelFriction.GetValue(c, key, s);
	}

	// The peak lies in the grip part, at the drift part's start, and inside the grip range.
	[Theory]
	[InlineData(true, 1, 1, 0.6f)]
	[InlineData(true, 1, 1, 3)]
	[InlineData(false, 1, 1, 1.1f)]
	public void SlopeInvertsValueAndThePeakIsTheTopOfTheCurve(bool forward, float grip, float range, float drift)
	{
		// GetSlope must invert GetValue, giving back the key at every sampled slip; the peak from
		// GetPeakValue must equal Force at its slip, and no slip from 0 to 5 + range may exceed it
		// by more than 1e-4.
		float[] c = forward ? CarWheelFriction.MCforward : CarWheelFriction.MCsideways;
		for (float s = 0.1f; s < 5; s += 0.1f)
			Assert.Equal(drift, CarWheelFriction.GetSlope(c, s, CarWheelFriction.GetValue(c, drift, s)), 4);
		Vector2 peak = CarWheelFriction.GetPeakValue(c, grip, range, drift);
		Assert.Equal(Force(c, grip, range, drift, peak.x), peak.y, 4);
		for (float s = 0; s < 5 + range; s += 0.005f)
			Assert.True(Force(c, grip, range, drift, s) <= peak.y + 1e-4f, "higher at slip " + s);
	}

	[Fact]
	public void AWheelSlippingPastItsAsymptoteKeepsTheForwardCurvesDriftForce()
	{
		Go("way1");
		CarWheel w = Get<CarWheel>("WheelFL");
		// At slip 12, past the asymptote, the value must be the drift curve's value at
		// asymptoteSlip plus 0.05 per unit of extra slip; asymptoteValue divided by extremumValue
		// over grip turns the collider's value back into a key.
		w.ForwardWheelFriction.driftSlope = 0.05f;
		Do("ground WheelFL 5000 12");
		Frames(1);
		WheelFrictionCurve f = w.getWheelCollider().forwardFriction;
		float timeFactor = f.extremumValue / w.ForwardWheelFriction.grip, slip = 12;
		Assert.True(slip > f.asymptoteSlip);
		float[] c = CarWheelFriction.MCforward;
		Assert.Equal(CarWheelFriction.GetValue(c, w.ForwardWheelFriction.drift, f.asymptoteSlip) + (slip - f.asymptoteSlip) * 0.05f,
			CarWheelFriction.GetValue(c, f.asymptoteValue / timeFactor, slip), 4);
	}
}

public class HydrolockRuleTests : GameTest
{
	/// <summary>
	/// Moves the car to (x, y, 0), steps a frame and reports whether the engine has stopped.
	/// </summary>
	bool Stopped(string x, string y)
	{
		Do("move Lada " + x + " " + y + " 0");
		Frames(1);
		return Get<CarSound>("Lada").EngineStopped;
	}

	[Fact]
	public void AnAirIntakeUnderDeepWaterStopsTheEngine()
	{
		Go("way1");
		// At y 0.2 only -90 is deep enough: -50 and -110 stop nothing and sound no alarm.
		Assert.False(Stopped("-50", "0.2"));
		Assert.False(Stopped("-110", "0.2"));
		Assert.False(Played("alarm"));
		Assert.True(Stopped("-90", "0.2"));
		Assert.True(Played("alarm"));
		Assert.True(Way.MsgHydrolock.gameObject.activeSelf);
		Assert.Equal(1, Way.msgMode);

		// With upgrade 12 the car keeps running at 0.2 there and only -0.5 stops it, still with
		// msgMode 1.
		PlayerPrefs.SetInt("Lada_UpgradeStatus12", 2);
		Go("way1");
		Assert.False(Stopped("-90", "0.2"));
		Assert.True(Stopped("-90", "-0.5"));
		Assert.Equal(1, Way.msgMode);
	}
}

public class UnlockRuleTests : GameTest
{
	[Fact]
	public void MaxLevelAndALevelsTrophiesOnlyRise()
	{
		// Finishing way1 with MaxLevel already 2 leaves it at 2, a restart after one trophy keeps
		// the saved 2, and finishing way3 raises MaxLevel to 3.
		PlayerPrefs.SetInt("MaxLevel", 2);
		Go("way1");
		Way.AddTrophy(2);
		Way.EndScene();
		Assert.Equal(2, PlayerPrefs.GetInt("MaxLevel"));
		Assert.Equal(2, PlayerPrefs.GetInt("way1trophys"));
		Go("way1");
		Way.AddTrophy(1);
		Way.RestartLevel();
		Assert.Equal(2, PlayerPrefs.GetInt("way1trophys"));
		Go("way3");
		Way.EndScene();
		Assert.Equal(3, PlayerPrefs.GetInt("MaxLevel"));
	}
}
