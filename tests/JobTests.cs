/*
 * Drives the game through its jobs from start-up to racing. Each test sets saved values before Go
 * so the level reads them while loading, then sends host commands such as click, press, move and
 * ground, steps frames, and checks labels, saved values, sounds and positions. Assertions placed
 * right after a command, with no Frames call, check effects the command has already made; those
 * after Frames check what the following updates do. Several tests reach the same state twice to
 * show a saved value or an upgrade changing the outcome.
 */
using UnityEngine;
using Xunit;

// One test for each job of the game (J1 is in BootTests), played as the example plays it.
public class JobTests : GameTest
{
	/// <summary>
	/// Positions are compared within a distance of 0.01 rather than exactly, and a failure message
	/// shows both vectors.
	/// </summary>
	static void Near(Vector3 expected, Vector3 actual) { Assert.True(Vector3.Distance(expected, actual) < 0.01f, expected + " != " + actual); }

	[Fact]
	public void J2_StartUpGoesToTheShopWithoutACarAndToTheGarageWithOne()
	{
		// A null car skips writing PlayerCar, so start finds no saved car and sends the player to
		// the shop; the second load saves Lada first and reaches the garage.
		Go("start", null);
		Assert.Equal("carshop", Application.loadedLevelName);
		Go("start", "Lada");
		Assert.Equal("garage", Application.loadedLevelName);
	}

	[Fact]
	public void J3_TheShopShowsEachCarAndItsListWrapsBothWays()
	{
		Go("carshop", null);
		// The shop opens on the Lada with 2500 money, the starting amount the buying test also
		// relies on.
		Assert.Equal("2500", Text("lblMoney"));
		Assert.Equal(new[] { "Lada", "1100", "70 hp", "110 Nm", "4WD", "1500$" }, new[] { Text("lbCaption"), Text("lbMass"), Text("lbPower"), Text("lbTorque"), Text("lbTraction"), Text("lbPrice") });
		Assert.NotNull(Find("BtnBuy"));
		Assert.Null(Find("BtnSelect"));
		// Prev from the first car wraps round to the last, the Hummer.
		Do("click BtnPrev");
		Assert.Equal("Hummer", Text("lbCaption"));
		PlayerPrefs.SetInt("Lada", 1);
		// Next from the Hummer wraps back to the Lada, now owned through its key set to 1, so
		// after a frame its price reads Owned and Select replaces Buy.
		Do("click BtnNext");
		Frames(1);
		Assert.Equal("Owned", Text("lbPrice"));
		Assert.Null(Find("BtnBuy"));
		Assert.NotNull(Find("BtnSelect"));
	}

	[Fact]
	public void J4_BuyingTakesThePriceAndOwnsTheCarOnlyWithEnoughMoney()
	{
		// The shop opens on the owned Lada, so Buy is first shown by the click just before it.
		PlayerPrefs.SetInt("Lada", 1);
		Go("carshop", null);
		Do("click BtnNext");
		// Next moved to the Beetle, whose price is 2000: the starting 2500 minus the 500 asserted
		// below.
		Do("click BtnBuy");
		Frames(1);
		Assert.True(Played("cash"));
		Assert.Equal(500, PlayerPrefs.GetInt("Money"));
		Assert.Equal("500", Text("lblMoney"));
		// A bought car is saved as 2, not the 1 set by hand for an owned car, and becomes the
		// player car.
		Assert.Equal(2, PlayerPrefs.GetInt("Beetle"));
		Assert.Equal("Beetle", PlayerPrefs.GetString("PlayerCar"));
		Assert.NotNull(Find("BtnSelect"));
		// Two Prevs go from the Beetle past the Lada to the Hummer, which 500 cannot pay for, so
		// the error sound plays and neither money nor its owned key changes.
		Do("click BtnPrev");
		Do("click BtnPrev");
		Do("click BtnBuy");
		Assert.True(Played("error"));
		Assert.Equal(500, PlayerPrefs.GetInt("Money"));
		Assert.Equal(0, PlayerPrefs.GetInt("Hummer"));
	}

	[Fact]
	public void J5_SelectingAnOwnedCarMakesItThePlayerCar()
	{
		// Select is first shown by the click just before it.
		PlayerPrefs.SetInt("Beetle", 1);
		Go("carshop", null);
		Do("click BtnNext");
		Do("click BtnSelect");
		Assert.Equal("Beetle", PlayerPrefs.GetString("PlayerCar"));
		// Selecting raises the owned value from 1 to 2, the same value buying saves.
		Assert.Equal(2, PlayerPrefs.GetInt("Beetle"));
	}

	[Fact]
	public void J6_LeavingTheShopWithoutACarWarnsForThreeSecondsAndWithOneGoesToTheGarage()
	{
		Go("carshop", null);
		// With no car owned, Exit starts the alarm and a warning whose alpha changes between
		// frames; 180 frames later the warning is gone and the alarm stopped.
		Do("click BtnExit");
		Frames(1);
		Assert.True(Get<AudioSource>("alarm").isPlaying);
		Assert.NotNull(Find("MsgPlsBuyACar"));
		float alpha = Get<UISprite>("MsgPlsBuyACar").alpha;
		Frames(5);
		Assert.NotEqual(alpha, Get<UISprite>("MsgPlsBuyACar").alpha);
		Frames(180);
		Assert.Null(Find("MsgPlsBuyACar"));
		Assert.False(Get<AudioSource>("alarm").isPlaying);
		// Buying the shown Lada, 1500 out of 2500, gives a car, so Exit now loads the garage.
		Do("click BtnBuy");
		Do("click BtnExit");
		Frames(1);
		Assert.Equal("garage", Application.loadedLevelName);
	}

	[Fact]
	public void J7_TheGarageShowsTheSavedCarWithItsUpgradesColoursAndMoney()
	{
		PlayerPrefs.SetInt("Money", 777);
		// A saved status of 2 loads as status 3, and the expected 1.2 * 1.3 is the Beetle's
		// motorMax with upgrade 1's factor of 1.3, the factor J9 shows taking the Lada's 1 to 1.3.
		PlayerPrefs.SetInt("Beetle_UpgradeStatus1", 2);
		// The saved green channel of the Beetle's body _Color is read into its first reflection
		// material.
		PlayerPrefs.SetFloat("BeetleBeetle_body_Colorg", 0.5f);
		Go("garage", "Beetle");
		Near(Find("CarStartPos").transform.position, Find("Beetle").transform.position);
		Assert.Equal(3, Upgrades("Beetle").upgrades[1].status);
		Assert.Equal(1.2f * 1.3f, Get<CarControl>("Beetle").motorMax, 4);
		Assert.Equal(0.5f, Upgrades("Beetle").reflectionMaterials[0].GetColor("_Color").g);
		Assert.Equal("777", Text("lblMoney"));
		// Race loads way1 and CarShop the shop; each level name changes only after one frame.
		Do("click BtnRace");
		Frames(1);
		Assert.Equal("way1", Application.loadedLevelName);
		Go("garage");
		Do("click BtnCarShop");
		Frames(1);
		Assert.Equal("carshop", Application.loadedLevelName);
	}

	[Fact]
	public void J8_TheUpgradesMenuHidesTheButtonsAndTheCameraFliesToThePartsAndBack()
	{
		Go("garage");
		// After 148 frames the garage camera sits halfway between CamPoint0 and CamPoint1.
		Frames(148);
		Near(Vector3.Lerp(Find("CamPoint0").transform.position, Find("CamPoint1").transform.position, 0.5f), Find("Cam").transform.position);
		// Opening upgrades shows RightMenu and hides Paint and Race at once, while the camera
		// needs frames to reach CamPartsPoint; 31 frames after closing it is back within 0.1 of
		// CamPoint0.
		Do("click BtnUpgrades");
		Assert.NotNull(Find("RightMenu"));
		Assert.Null(Find("BtnPaint"));
		Assert.Null(Find("BtnRace"));
		Frames(10);
		Near(Find("CamPartsPoint").transform.position, Find("Cam").transform.position);
		Do("click BtnUpgrades");
		Frames(31);
		Assert.Null(Find("RightMenu"));
		Assert.NotNull(Find("BtnPaint"));
		Assert.True(Vector3.Distance(Find("CamPoint0").transform.position, Find("Cam").transform.position) < 0.1f);
	}

	[Fact]
	public void J9_BuyingAnUpgradeInstallsAndSavesItAndEachKindChangesTheCar()
	{
		PlayerPrefs.SetInt("Money", 1000);
		Go("garage");
		CarControl cc = Get<CarControl>("Lada");
		CarSound cs = Get<CarSound>("Lada");
		Do("click BtnUpgrades");
		// Upgrade 1 costs 165 (1000 down to 835) and multiplies motorMax by 1.3; clicking the
		// installed card again uninstalls it and restores 1.
		Do("click Upgrade1");
		Assert.Equal("Installed", Find("Upgrade1").GetComponentsInChildren<UILabel>()[0].text);
		Assert.Equal(835, PlayerPrefs.GetInt("Money"));
		Assert.Equal(1.3f, cc.motorMax, 4);
		Assert.Equal(2, PlayerPrefs.GetInt("Lada_UpgradeStatus1"));
		Do("click Upgrade1");
		Assert.Equal("Not installed", Find("Upgrade1").GetComponentsInChildren<UILabel>()[0].text);
		Assert.Equal(1f, cc.motorMax, 4);

		// InstallUpgrade called directly shows each kind changing its own part: 7 the transmission
		// ratio, 9 raises the body and lowers the wheels by 0.25, 10 shrinks the wheel radius and
		// gives motorMax 1.15 * 0.43, 8 the fuel capacity, 16 the support material's colour.
		UpgradesAndShaders us = Upgrades();
		float body = Find("Lada").transform.position.y, wheel = cc.WheelFL.transform.localPosition.y;
		us.InstallUpgrade(7, true);
		Assert.Equal(1.55f, cs.transmissionRatio, 4);
		us.InstallUpgrade(9, true);
		Assert.Equal(body + 0.25f, Find("Lada").transform.position.y, 4);
		Assert.Equal(wheel - 0.25f, cc.WheelFL.transform.localPosition.y, 4);
		us.InstallUpgrade(10, true);
		Assert.Equal(0.475f, cc.WheelFL.getWheelCollider().radius, 3);
		Assert.Equal(6f, cc.UpgradeWheelK);
		Assert.Equal(1.15f * 0.43f, cc.motorMax, 4);
		us.InstallUpgrade(8, true);
		Assert.Equal(30f, cs.MaxFuel);
		us.InstallUpgrade(16, true);
		Assert.Equal(new Color(0.85f, 0.85f, 1), us.SupportMaterial.color);
	}

	[Fact]
	public void J10_PaintingRepaintsTheChosenColourOfTheCarAndSavesIt()
	{
		Go("garage");
		Do("click BtnPaint");
		Frames(1);
		// The swatch for the second colour starts at the car's Color2.
		Assert.Equal(Upgrades().Color2, Get<Renderer>("sColor2").material.color);
		Do("click sColor2");
		// The hue comes from the sent SetHue and the touch on the picker sets the other two,
		// giving HSB (0.5, 0.625, 0.625); that colour lands in _SpecColor and the swatch, and
		// survives a reload as Color2.
		Do("send sb SetHue 0.5");
		Do("touch 460 300");
		Frames(1);
		Color painted = new HSBColor(0.5f, 0.625f, 0.625f).ToColor();
		Assert.Equal(painted, Upgrades().reflectionMaterials[0].GetColor("_SpecColor"));
		Assert.Equal(painted, Get<Renderer>("sColor2").material.color);
		Go("garage");
		Assert.Equal(painted, Upgrades().Color2);
	}

	[Fact]
	public void J11_OptionsFlipAndSaveMusicSoundTerrainAndCycleCarQuality()
	{
		Go("garage");
		Do("click BtnOptions");
		Frames(1);
		// Music is on at first; each click flips the music source and its check mark, and the
		// second click saves 1.
		Assert.True(Get<AudioSource>("_AudioManager").isPlaying);
		Do("click BtnMusic");
		Assert.False(Get<AudioSource>("_AudioManager").isPlaying);
		Assert.Null(Find("MusicCheck"));
		Do("click BtnMusic");
		Assert.True(Get<AudioSource>("_AudioManager").isPlaying);
		Assert.Equal(1, PlayerPrefs.GetInt("UseMusic"));
		// Sound and Terrain start on, and their reads default to 1, so a 0 proves the single click
		// saved it.
		Do("click BtnSound");
		Assert.True(AudioListener.pause);
		Assert.Equal(0, PlayerPrefs.GetInt("UseSound", 1));
		Do("click BtnTerrain");
		Assert.Equal(0, PlayerPrefs.GetInt("TerrainBump", 1));
		Assert.Null(Find("TerrainCheck"));
		// Car quality starts Medium and cycles to High, then Min; High shows indicator qi3 and
		// switches the paint shader.
		Assert.Equal("Medium", Text("cQualityLabel"));
		Do("click BtnCarQuality");
		Assert.Equal("High", Text("cQualityLabel"));
		Assert.NotNull(Find("qi3"));
		Assert.Equal("RedDotGames/Mobile/Car Paint High Detail", Upgrades().reflectionMaterials[0].shader.name);
		Do("click BtnCarQuality");
		Assert.Equal("Min", Text("cQualityLabel"));
		Do("click BtnOptions");
		Assert.Null(Find("OptionsPanel"));
	}

	[Fact]
	public void J12_TheLevelListShowsLocksAndTrophiesScrollsAndLoadsOnlyOpenLevels()
	{
		// Two trophies saved for way1 light the first two of Level1's three trophy icons, and of
		// the three levels only Level3 shows its lock.
		PlayerPrefs.SetInt("way1trophys", 2);
		Go("garage");
		Do("click BtnLevelList");
		Frames(1);
		Assert.Null(Find("BtnRace"));
		Assert.Equal(new[] { false, false, true }, System.Array.ConvertAll(new[] { 1, 2, 3 }, n => Get<BtnLoadScene>("Level" + n).LockIcon.gameObject.activeSelf));
		Assert.Equal(new[] { true, true, false }, System.Array.ConvertAll(Get<BtnLoadScene>("Level1").TrophyIcons, t => t.gameObject.activeSelf));
		Transform panel = Find("LevelPanel").transform;
		// The panel cannot scroll right from its start at x 0 but moves left; holding Up for 200
		// frames leaves it at a y of 4.8, within a margin that grows with the screen height.
		Do("press BtnRight");
		Frames(5);
		Assert.Equal(0f, panel.localPosition.x);
		Do("release BtnRight");
		Do("press BtnLeft");
		Frames(5);
		Assert.True(panel.localPosition.x < 0);
		Do("release BtnLeft");
		Do("press BtnUp");
		Frames(200);
		Assert.InRange(panel.position.y, 4.8f, 4.8f + 0.005f * Screen.height / 60);
		Do("click BtnExitList");
		Assert.Null(Find("LevelList"));
		Assert.NotNull(Find("BtnRace"));
		Do("click BtnLevelList");
		// A locked level keeps the list open instead of loading; the list's Garage button reloads
		// the garage with the list closed, and an open level loads at once.
		Do("click Level3");
		Frames(1);
		Assert.NotNull(Find("LevelList"));
		Do("click BtnGarage");
		Frames(1);
		Assert.Equal("garage", Application.loadedLevelName);
		Assert.Null(Find("LevelList"));
		Do("click BtnLevelList");
		Do("click Level1");
		Frames(1);
		Assert.Equal("way1", Application.loadedLevelName);
	}

	[Fact]
	public void J13_TheRaceStartsWithTheSavedCarItsLabelsCameraTerrainShadowAndRacer()
	{
		PlayerPrefs.SetInt("Money", 50);
		// Upgrade 17 saved as 2 loads as status 3 and gives the jerrycan button; with it back at 0
		// and CarsQuality 0, the second load has neither jerrycan nor racer.
		PlayerPrefs.SetInt("Lada_UpgradeStatus17", 2);
		Go("way1");
		GameObject car = Find("Lada");
		Near(Find("CarStartPos").transform.position, car.transform.position);
		Assert.Equal(3, Upgrades().upgrades[17].status);
		Assert.NotNull(Find("Btn_Jerrycan"));
		Assert.Equal("50", Text("CoinCountLabel"));
		Assert.Equal("0", Text("TrophyCountLabel"));
		// The race camera starts at the car's position plus (0, 3, -15).
		Near(car.transform.position + new Vector3(0, 3, -15), Find("Cam").transform.position);
		// Only terrain pieces near the start exist: Piece1 does, Piece5 does not.
		Assert.NotNull(Find("Piece1"));
		Assert.Null(Find("Piece5"));
		Near(Find("ShadowProjectorPlace").transform.position, Find("ShadowProjector").transform.position);
		Assert.Equal(Find("RacerPosition").transform, Find("Racer").transform.parent);
		PlayerPrefs.SetInt("CarsQuality", 0);
		PlayerPrefs.SetInt("Lada_UpgradeStatus17", 0);
		Go("way1");
		Assert.Null(Find("Racer"));
		Assert.Null(Find("Btn_Jerrycan"));
	}

	[Fact]
	public void J14_PedalADrivesAndPedalBBrakesThenReversesWhileTheGaugesFollow()
	{
		Go("way1");
		CarControl cc = Way.cc;
		WheelCollider rear = cc.WheelRL.getWheelCollider();
		Do("press Pedal_A");
		Frames(2);
		// Two frames of Pedal_A give forward gear and rear motor torque derived from motorMax, the
		// wheel's mass and radius and the fixed time step.
		Assert.Equal(1, cc.gearInput);
		Assert.Equal(cc.motorMax * rear.mass / (rear.radius * Time.fixedDeltaTime), rear.motorTorque, 1);
		Do("release Pedal_A");
		// Pedal_B while rolling forward at 20 brakes and keeps gear 1; 20 m/s is 72 km/h, the
		// speed that sets the speedometer arrow's angle.
		cc.rigidbody.velocity = cc.transform.forward * 20;
		Do("press Pedal_B");
		Frames(1);
		Assert.Equal(1, cc.gearInput);
		Assert.True(rear.brakeTorque > 0);
		Assert.Equal(0, rear.motorTorque);
		Near(Quaternion.Euler(0, 0, 43 - 1.73f * 72).eulerAngles, Find("SpeedometerArrowPivot").transform.localEulerAngles);
		Assert.True(Get<CarSound>("Lada").engineRPM > 0);
		// Once stopped, releasing and pressing Pedal_B again selects reverse with negative torque.
		cc.rigidbody.velocity = Vector3.zero;
		Do("release Pedal_B");
		Frames(1);
		Do("press Pedal_B");
		Frames(1);
		Assert.Equal(-1, cc.gearInput);
		Assert.True(rear.motorTorque < 0);
	}

	[Fact]
	public void J15_GroundZonesSetEffectAndGripAndDeepWaterHydrolocksTheEngine()
	{
		Go("way1");
		// Position -30 on way1 is mud: after grounding the car, the effect mode, both friction
		// grips of 0.6, the rear mud emitter and the skid sound all switch to mud.
		Do("move Lada -30 1 0");
		Do("ground Lada 5000 1.5");
		Frames(2);
		Assert.Equal(EffectManager.EmitMode.mud, Get<EffectManager>("_EffectManager").emitModeB);
		Assert.Equal(0.6f, Way.cc.ForwardWheelFriction.grip);
		Assert.Equal(0.6f, Way.cc.WheelRL.ForwardWheelFriction.grip);
		Assert.True(Get<ParticleSystem>("MudEmitterRL").emitted > 0);
		Assert.Equal(EffectManager.EmitMode.mud, Get<CarSound>("Lada").SkidAudiomode);
		// At -90 with the body at 0.2 the air intake is under water; the engine stops, the alarm
		// plays and the hydrolock message fades over frames.
		Do("move Lada -90 0.2 0");
		Frames(1);
		Assert.True(Get<CarSound>("Lada").EngineStopped);
		Assert.True(Get<AudioSource>("alarm").isPlaying);
		float alpha = Get<UISprite>("MsgHydrolock").alpha;
		Frames(3);
		Assert.NotEqual(alpha, Get<UISprite>("MsgHydrolock").alpha);
	}

	[Fact]
	public void J16_CoinsFuelAndTrophiesAreEachTakenOnce()
	{
		Go("way1");
		CarSound cs = Get<CarSound>("Lada");
		// The coin at -15 adds 10 to a starting 0 and removes Coin0; fuel at -105 refills a tank
		// set to 3; the trophy at -65 counts one.
		Do("move Lada -15 1 0");
		Frames(2);
		Assert.Equal("10", Text("CoinCountLabel"));
		Assert.Null(Find("Coin0"));
		cs.Fuel = 3;
		Do("move Lada -105 1 0");
		Frames(1);
		Assert.Equal(cs.MaxFuel, cs.Fuel);
		Do("move Lada -65 1 0");
		Frames(2);
		Assert.Equal("1", Text("TrophyCountLabel"));
	}

	[Fact]
	public void J17_AnEmptyTankStopsTheEngineAndTheJerrycanRefillsItOnce()
	{
		PlayerPrefs.SetInt("Lada_UpgradeStatus17", 2);
		Go("way1");
		CarSound cs = Get<CarSound>("Lada");
		// 0.15 fuel runs out within five frames of throttle: by then it is at most 0.1, the engine
		// is stopped, msgMode 2 marks the no-fuel message and drive torque is 0.
		cs.Fuel = 0.15f;
		Do("press Pedal_A");
		Frames(5);
		Assert.True(cs.Fuel <= 0.1f);
		Assert.True(cs.EngineStopped);
		Assert.Equal(2, Way.msgMode);
		Assert.NotNull(Find("MsgNoFuel"));
		Assert.Equal(0, Way.cc.WheelRL.getWheelCollider().motorTorque);
		// The jerrycan refills the tank and restarts the engine, then hides its button and message
		// and clears the saved upgrade 17, so it works once.
		Do("click Btn_Jerrycan");
		Assert.Equal(cs.MaxFuel, cs.Fuel);
		Assert.False(cs.EngineStopped);
		Assert.Null(Find("MsgNoFuel"));
		Assert.Null(Find("Btn_Jerrycan"));
		Assert.Equal(0, PlayerPrefs.GetInt("Lada_UpgradeStatus17"));
	}

	[Fact]
	public void J18_EscapePausesAndTheMenuReturnsRestartsOrExitsSavingMoney()
	{
		PlayerPrefs.SetInt("Money", 100);
		Go("way1");
		// The coin at -15 is worth 10, giving the 110 saved when the level restarts.
		Do("move Lada -15 1 0");
		// Escape pauses into MainMenu over ShadePanel and hides the HUD; Return undoes both.
		Do("key Escape");
		Frames(1);
		Assert.NotNull(Find("MainMenu"));
		Assert.NotNull(Find("ShadePanel"));
		Assert.Null(Find("HudPanel"));
		Do("click BtnReturnToRace");
		Assert.NotNull(Find("HudPanel"));
		Assert.Null(Find("MainMenu"));
		WayLevel first = Way;
		// With the engine stopped, Escape restarts the level instead of pausing: the old WayLevel
		// is gone and the money is saved.
		first.StopEngine("nofuel");
		Do("key Escape");
		Frames(2);
		Assert.True(first == null);
		Assert.Equal(110, PlayerPrefs.GetInt("Money"));
		// A second Escape pauses the new level, and Exit Race goes to the garage.
		Do("key Escape");
		Frames(1);
		Do("click BtnExitRace");
		Frames(1);
		Assert.Equal("garage", Application.loadedLevelName);
	}

	[Fact]
	public void J19_PassingTheEndFinishesTheLevelAndTheNextLevelLoads()
	{
		Go("way2");
		// The car passes -65 and -145 before the end at -301, and two trophies are saved with
		// MaxLevel 2; 60 frames later the HUD shows the second trophy but not the third.
		Do("move Lada -65 1 0");
		Frames(1);
		Do("move Lada -145 1 0");
		Frames(1);
		Do("move Lada -301 1 0");
		Frames(1);
		Assert.True(Played("finish"));
		Assert.True(Get<CarSound>("Lada").EngineStopped);
		Assert.NotNull(Find("FinishPanel"));
		Assert.Null(Find("HudPanel"));
		Assert.NotNull(Find("FinishSalute"));
		Assert.Equal(2, PlayerPrefs.GetInt("MaxLevel"));
		Assert.Equal(2, PlayerPrefs.GetInt("way2trophys"));
		Frames(60);
		Assert.True(Get<Renderer>("HudTrophy2").enabled);
		Assert.False(Get<Renderer>("HudTrophy3").enabled);
		Do("click BtnNextLevel");
		Frames(1);
		Assert.Equal("way3", Application.loadedLevelName);
	}

	[Fact]
	public void J20_HardHitsDeformAWheelUntilItBreaksOffUnlessTheHubsHoldThem()
	{
		Go("way1");
		// A hit of 100000 on the front-left wheel plays an impact sound at once; five frames later
		// the wheel's renderer is off, its collider radius is 0.01 and a loose Lada_wheel exists.
		Do("ground WheelFL 100000 0");
		Frames(1);
		Assert.True(Played("wheelimpact1") || Played("wheelimpact2"));
		Assert.True(Find("axle_FL").GetComponentsInChildren<Renderer>()[0].enabled);
		Frames(5);
		Assert.False(Find("axle_FL").GetComponentsInChildren<Renderer>()[0].enabled);
		Assert.Equal(0.01f, Way.cc.WheelFL.getWheelCollider().radius);
		Assert.NotNull(Find("Lada_wheel"));
		// With upgrade 16 installed, the same hit plays no impact and no wheel comes off, even
		// after 12 frames.
		PlayerPrefs.SetInt("Lada_UpgradeStatus16", 2);
		Go("way1");
		Do("ground WheelFL 100000 0");
		Frames(12);
		Assert.False(Played("wheelimpact1") || Played("wheelimpact2"));
		Assert.Null(Find("Lada_wheel"));
	}

	[Fact]
	public void J21_TheTunnelPinsTheCameraAndSceneryMovesWithTime()
	{
		Go("way1");
		// Inside the tunnel at -250 the camera pins to TunnelCamPos; at -200 it follows again at
		// (-200, 1, 0) + (0, 3, -15) = (-200, 4, -15).
		Do("move Lada -250 1 0");
		Frames(1);
		Near(Find("TunnelCamPos").transform.position, Find("Cam").transform.position);
		Do("move Lada -200 1 0");
		Frames(1);
		Near(new Vector3(-200, 4, -15), Find("Cam").transform.position);
		Vector2 river = Get<Renderer>("River").materials[1].GetTextureOffset("_MainTex");
		Quaternion coin = Find("CoinIcon").transform.rotation;
		Transform fl = Way.cc.WheelFL.transform;
		// After lowering the front-left wheel by 0.2 and one frame, the front axle sits midway
		// between both front wheels, while the river texture and the coin icon have moved.
		fl.localPosition -= Vector3.up * 0.2f;
		Frames(1);
		Assert.NotEqual(river, Get<Renderer>("River").materials[1].GetTextureOffset("_MainTex"));
		Assert.NotEqual(coin, Find("CoinIcon").transform.rotation);
		Near((fl.localPosition + Way.cc.WheelFR.transform.localPosition) / 2, Find("AxleFront").transform.localPosition);
		// CreateEffect places the named effect at the given point and plays it.
		Get<EffectManager>("_EffectManager").CreateEffect("Smoke", new Vector3(1, 2, 3));
		Near(new Vector3(1, 2, 3), Find("Smoke").transform.position);
		Assert.True(Get<ParticleSystem>("Smoke").isPlaying);
		Go("garage");
		// The garage podium turns from one frame to the next.
		Quaternion podium = Find("Podium").transform.rotation;
		Frames(1);
		Assert.NotEqual(podium, Find("Podium").transform.rotation);
	}
}
