// The host's scenes and prefabs, built in code: only the objects that the scripts find by name or
// hold in fields, set as the scripts expect. No art: what has to be seen is a plain object.
using UnityEngine;

public static class Scenes
{
	/// <summary>
	/// Order is the level index: Start loads index 0, "download", and Host hands this array to the
	/// engine.
	/// </summary>
	public static readonly string[] Names = { "download", "start", "carshop", "garage", "way1", "way2", "way3" };
	/// <summary>
	/// A car's position here is the index i that Car uses for its stats and price.
	/// </summary>
	public static readonly string[] Cars = { "Lada", "Beetle", "Uaz", "Jeep", "Mitsu", "Hummer" };
	/// <summary>
	/// Each sound becomes a child AudioSource of "_AudioManager", named as listed.
	/// </summary>
	static readonly string[] Sounds = { "cash", "error", "alarm", "upgrade", "finish", "wheelimpact1", "wheelimpact2" };

	/// <summary>
	/// The engine calls this with a level name; any name besides download, start, carshop and
	/// garage builds a race, so way1, way2 and way3 share one layout.
	/// </summary>
	public static void Build(string level)
	{
		if (level == "download")
		{
			DownloadObbExample d = Add<DownloadObbExample>("Splash");
			d.splash = new Texture2D();
			// One GUIStyle serves both style fields.
			d.gstyle = d.bstyle = new GUIStyle();
		}
		else if (level == "start") Add<CheckWhereToGo>("CheckWhereToGo");
		else if (level == "carshop") Shop();
		else if (level == "garage") Garage();
		else Race(level);
	}

	public static void Register()
	{
		foreach (string car in Cars)
		{
			// Each car gets a factory under its bare name, the path Level loads from the saved
			// PlayerCar, plus one for its loose wheel under "Wheels/".
			string name = car;
			// The index comes from IndexOf, so "Uaz" gives 2.
			int index = System.Array.IndexOf(Cars, car);
			Resources.Register(name, () => Car(name, index));
			Resources.Register("Wheels/" + name + "_wheel", () => LooseWheel(name + "_wheel"));
		}
		for (int n = 2; n <= 4; n++)
		{
			// The name is copied to a local for the lambda; capturing n itself would give every
			// factory the loop's final value 5.
			string wheel = "Car_wheel" + n;
			Resources.Register("Wheels/" + wheel, () => LooseWheel(wheel));
		}
		// One cubemap per level name under "refl/".
		foreach (string level in Names) Resources.Register("refl/" + level, () => new Cubemap());
		Resources.Register("Racer", () => Add<Renderer>("Racer").gameObject);
		Resources.Register("FinishSalute", () => Add<ParticleSystem>("FinishSalute").gameObject);
		Resources.Register("Music/track1", () => new AudioClip { name = "track1" });
		Resources.Register("Music/track2", () => new AudioClip { name = "track2" });
	}

	/// <summary>
	/// The parent is set before localPosition, so x, y and z are relative to the parent and a
	/// child's rotation starts at identity; active false creates the object inactive.
	/// </summary>
	public static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0, bool active = true)
	{
		GameObject g = new GameObject(name);
		if (parent != null)
		{
			g.transform.parent = parent.transform;
			g.transform.localRotation = Quaternion.identity;
		}
		g.transform.localPosition = new Vector3(x, y, z);
		g.SetActive(active);
		return g;
	}

	/// <summary>
	/// Creates an active object with Make and returns its new component of type T.
	/// </summary>
	static T Add<T>(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0) where T : Component, new()
	{
		return Make(name, parent, x, y, z).AddComponent<T>();
	}

	static UILabel Label(string name, GameObject parent) { return Add<UILabel>(name, parent); }

	/// <summary>
	/// A sprite-carrying object that starts inactive, for messages the scripts show later.
	/// </summary>
	static GameObject Hidden(string name, GameObject parent)
	{
		GameObject g = Make(name, parent);
		g.AddComponent<UISprite>();
		g.SetActive(false);
		return g;
	}

	/// <summary>
	/// Shop, garage and race scenes all get this manager, with its own AudioSource plus one child
	/// per entry of Sounds.
	/// </summary>
	static void Audio()
	{
		AudioManager am = Add<AudioManager>("_AudioManager");
		am.tracks = new string[] { "1", "2" };
		am.gameObject.AddComponent<AudioSource>();
		foreach (string s in Sounds) Add<AudioSource>(s, am.gameObject);
	}

	static void Shop()
	{
		Audio();
		Add<podium>("Podium");
		Make("CarStartPos");
		ShopLevel shop = Add<ShopLevel>("_ShopLevel");
		GameObject ui = Make("UI");
		shop.lblMoney = Label("lblMoney", ui);
		// These labels are not stored; they exist to be found by name.
		foreach (string l in new string[] { "lbCaption", "lbMass", "lbPower", "lbTorque", "lbTraction", "lbPrice" }) Label(l, ui);
		shop.buttonBuy = Add<BtnBuyCar>("BtnBuy", ui).gameObject;
		shop.buttonSelect = Add<BtnSelectCar>("BtnSelect", ui).gameObject;
		Add<SwitchCarInShop>("BtnNext", ui).direction = 1;
		Add<SwitchCarInShop>("BtnPrev", ui).direction = -1;
		Add<BtnShopExit>("BtnExit", ui);
		shop.MsgPlsBuyACar = Hidden("MsgPlsBuyACar", ui).transform;
	}

	static void Garage()
	{
		Audio();
		Add<podium>("Podium");
		// The garage car stands turned 240 degrees about the vertical axis.
		Make("CarStartPos").transform.rotation = Quaternion.Euler(0, 240, 0);
		Level level = Add<Level>("_Level");
		GameObject ui = Make("UI");
		level.lblMoney = Label("lblMoney", ui);

		// The camera starts at (0, 2, -8), the same spot as CamPoint0.
		CameraFollow cf = Add<CameraFollow>("Cam", null, 0, 2, -8);
		cf.gameObject.AddComponent<Camera>();
		cf.speed = 2;
		cf.points = new Transform[] { Make("CamPoint0", null, 0, 2, -8).transform, Make("CamPoint1", null, 6, 2, -5).transform, Make("CamPoint2", null, -6, 2, -5).transform };
		cf.SpecPoint = Make("CamPartsPoint", null, 2, 1, -3).transform;

		GameObject upgrades = Make("BtnUpgrades", ui), paint = Make("BtnPaint", ui), options = Make("BtnOptions", ui);
		GameObject list = Make("BtnLevelList", ui), shop = Make("BtnCarShop", ui), race = Make("BtnRace", ui);
		shop.AddComponent<BtnCarShop>();
		race.AddComponent<RaceButton>();

		UpgradesButton ub = upgrades.AddComponent<UpgradesButton>();
		// One object, inactive at first, is both the upgrade button's menu and the level's
		// UpgradesMenu, so Level.UpdateAllUpgradesCards reaches the cards placed under it.
		ub.RightMenu = level.UpgradesMenu = Make("RightMenu", ui, 0, 0, 0, false);
		// Cards are numbered 0 to 18, each with its own child label "StateLabel".
		for (int k = 0; k < 19; k++)
		{
			UpgradeCard card = Add<UpgradeCard>("Upgrade" + k, ub.RightMenu);
			card.upgradeNumber = k;
			Label("StateLabel", card.gameObject);
		}
		// The upgrades button hides the other menu buttons except the car-shop button; the paint
		// button below does the same with its own four.
		ub.BtnHide1 = paint; ub.BtnHide2 = options; ub.BtnHide3 = list; ub.BtnHide4 = race;

		BtnPaintShop ps = paint.AddComponent<BtnPaintShop>();
		ps.ShowMenu = Make("PaintMenu", ui, 0, 0, 0, false);
		ps.BtnHide1 = upgrades; ps.BtnHide2 = options; ps.BtnHide3 = list; ps.BtnHide4 = race;
		GameObject[] swatches = new GameObject[3];
		for (int k = 0; k < 3; k++)
		{
			// Swatches stand at x 2 and y -1, 0 and 1, their ColorButton colours numbered 1 to 3.
			swatches[k] = Make("sColor" + (k + 1), ps.ShowMenu, 2, k - 1, 0);
			swatches[k].AddComponent<Renderer>().material = new Material { name = "swatch" };
			swatches[k].AddComponent<ColorButton>().color = k + 1;
		}
		ps.color1 = swatches[0]; ps.color2 = swatches[1]; ps.color3 = swatches[2];
		Camera nguiCam = Add<Camera>("NGUICamera", null, 0, 0, -10);
		ColorSaturationBrightnessPicker sb = Add<ColorSaturationBrightnessPicker>("sb", ps.ShowMenu);
		// The picker gets a 2 by 2 by 1 collider and the NGUI camera placed at z -10.
		sb.gameObject.AddComponent<Collider>().size = new Vector3(2, 2, 1);
		sb.backgroundMaterial = new Material { name = "sb" };
		sb.nguiCam = nguiCam;

		BtnOptions bo = options.AddComponent<BtnOptions>();
		GameObject panel = Make("OptionsPanel", ui, 0, 0, 0, false);
		bo.opts = new Transform[] { panel.transform };
		Add<btnMusicSwitch>("BtnMusic", panel).Checkmark = Make("MusicCheck", panel).transform;
		Add<BtnSoundSwitch>("BtnSound", panel).Checkmark = Make("SoundCheck", panel).transform;
		Add<BtnTQuality>("BtnTerrain", panel).Checkmark = Make("TerrainCheck", panel).transform;
		btOptionCarLevel q = Add<btOptionCarLevel>("BtnCarQuality", panel);
		q.qi0 = Make("qi0", panel); q.qi1 = Make("qi1", panel); q.qi2 = Make("qi2", panel); q.qi3 = Make("qi3", panel);
		Label("cQualityLabel", panel);

		// The same six menu buttons are hidden when the level list opens and shown again by its
		// exit button.
		Transform[] menu = { upgrades.transform, paint.transform, options.transform, list.transform, shop.transform, race.transform };
		GameObject levelList = Make("LevelList", ui, 0, 0, 0, false);
		BtnLevelList bl = list.AddComponent<BtnLevelList>();
		bl.levelList = levelList.transform;
		bl.hideArray = menu;
		BtnExitLivelList be = Add<BtnExitLivelList>("BtnExitList", levelList);
		be.levelList = levelList.transform;
		be.showArray = menu;
		Add<BtnGarage>("BtnGarage", levelList);
		GameObject scroll = Make("LevelPanel", levelList);
		for (int n = 1; n <= 3; n++)
		{
			// Level buttons sit at x 3, 6 and 9 and load way1 to way3; each has a Lock icon and
			// three trophy icons.
			BtnLoadScene b = Add<BtnLoadScene>("Level" + n, scroll, n * 3);
			b.sceneName = "way" + n;
			b.LockIcon = Make("Lock", b.gameObject).transform;
			b.TrophyIcons = new Transform[] { Make("Trophy1", b.gameObject).transform, Make("Trophy2", b.gameObject).transform, Make("Trophy3", b.gameObject).transform };
		}
		string[] scrollers = { "BtnLeft", "BtnRight", "BtnUp", "BtnDown" };
		// With k = 0 and 1, BtnLeft gets -1 and BtnRight +1, while BtnUp gets +1 and BtnDown -1,
		// all acting on LevelPanel.
		for (int k = 0; k < 2; k++)
		{
			BtnLeftRight lr = Add<BtnLeftRight>(scrollers[k], levelList);
			lr.direction = k * 2 - 1;
			lr.panel = scroll;
			BtnUpDown ud = Add<BtnUpDown>(scrollers[k + 2], levelList);
			ud.direction = 1 - k * 2;
			ud.panel = scroll;
		}
	}

	static void Race(string level)
	{
		Audio();
		GameObject fx = Make("_EffectManager");
		fx.AddComponent<EffectManager>();
		Add<ParticleSystem>("Smoke", fx);
		Add<ParticleSystem>("Splash", fx);
		// The race runs along negative x: the car starts at (0, 1, 0) facing -x.
		Make("CarStartPos", null, 0, 1, 0).transform.rotation = Quaternion.LookRotation(new Vector3(-1, 0, 0));

		GameObject ui = Make("UI");
		EndSceneScript ess = ui.AddComponent<EndSceneScript>();
		GameObject hud = ess.HudPanel = Make("HudPanel", ui);
		Add<BtnAcceleration>("Pedal_A", hud);
		Add<BtnReverse>("Pedal_B", hud);
		foreach (string g in new string[] { "SpeedometerArrowPivot", "TachometerArrowPivot", "FuelArrowPivot" }) Make(g, hud);
		Label("CoinCountLabel", hud);
		Label("TrophyCountLabel", hud);
		Add<HudRotator>("CoinIcon", hud);
		WayLevel way = Add<WayLevel>("_Level");
		way.EndLevel = -300;
		way.btnJerrycan = Add<BtnJerrycan>("Btn_Jerrycan", hud).transform;
		way.MsgNoFuel = Hidden("MsgNoFuel", ui).transform;
		way.MsgHydrolock = Hidden("MsgHydrolock", ui).transform;
		GameObject menu = Make("MainMenu", ui, 0, 0, 0, false);
		Add<BtnReturnToRace>("BtnReturnToRace", menu);
		Add<BtnRestartLevel>("BtnRestartLevel", menu);
		Add<BtnExitRace>("BtnExitRace", menu);
		Make("ShadePanel", ui, 0, 0, 0, false);
		GameObject finish = ess.FinishPanel = Make("FinishPanel", ui, 0, 0, 0, false);
		Add<BtnNextLevel>("BtnNextLevel", finish);
		Add<BtnExitRace>("BtnFinishExit", finish);
		// Three trophies at x -1, 0 and 1 under the finish panel, renderers off, with sdeltaTime
		// 0, 0.5 and 1.
		ess.trophyEnders = new HudTrophyEnder[3];
		for (int k = 0; k < 3; k++)
		{
			ess.trophyEnders[k] = Add<HudTrophyEnder>("HudTrophy" + (k + 1), finish, k - 1);
			ess.trophyEnders[k].gameObject.AddComponent<Renderer>().enabled = false;
			ess.trophyEnders[k].sdeltaTime = 0.5f * k;
		}

		CamFollowCar cam = Add<CamFollowCar>("Cam");
		cam.gameObject.AddComponent<Camera>();
		cam.deltaCam = new Vector3(0, 3, -15);
		cam.deltaLook = Vector3.up;
		// A trigger 30 by 20 by 20 at x -250, with its camera spot 8 above and 20 in front of it.
		CameraTonnel tunnel = Add<CameraTonnel>("Tunnel", null, -250);
		Collider tc = tunnel.gameObject.AddComponent<Collider>();
		tc.isTrigger = true;
		tc.size = new Vector3(30, 20, 20);
		tunnel.viewCamera = Make("TunnelCamPos", null, -250, 8, -20).transform;
		tunnel.ViewCameraFixed = true;

		// Two terrains: the visible one takes the level's name, its collider twin the name plus
		// "-collider".
		TerrainPiecable look = Add<TerrainPiecable>(level);
		TerrainPiecable solid = Add<TerrainPiecable>(level + "-collider");
		solid.UseCollider = true;
		// Six pieces 60 long at x 0, -60 and so on to -300, centred at y -2 with height 4, so
		// their top is at y 0 and they cover x 30 to -330.
		for (int k = 0; k < 6; k++)
		{
			GameObject piece = Make("Piece" + k, look.gameObject, -60 * k, -2);
			piece.AddComponent<Renderer>().materials = new Material[] { new Material { name = "terrain" } };
			piece.GetComponent<Renderer>().size = new Vector3(60, 4, 20);
			piece.AddComponent<ShadowReceiver>();
			Add<Collider>("Piece" + k, solid.gameObject, -60 * k, -2).size = new Vector3(60, 4, 20);
		}
		// One 400-long ground collider centred at x -150 spans x 50 to -350 with its top at y 0;
		// Host's ground command looks it up by name.
		Collider ground = Add<Collider>("Ground", null, -150, -2);
		ground.size = new Vector3(400, 4, 20);
		ground.sharedMaterial = new PhysicMaterial();
		// The projector stands 10 above the origin, turned 90 degrees about x to face down.
		Add<ShadowFollow>("ShadowProjector", null, 0, 10).transform.rotation = Quaternion.Euler(90, 0, 0);
		Make("RacerPosition", null, 6, 0, 3);

		GameObject coins = Make("AllCoins"), fuel = Make("AllFuel"), trophies = Make("AllTrophys");
		// Five coins worth 10 each at x -15, -45, -75, -105 and -135, one unit up.
		for (int k = 0; k < 5; k++) Add<Coin>("Coin" + k, coins, -15 - 30 * k, 1).money = 10;
		Add<Fuel>("FuelCan", fuel, -105, 1);
		// Trophies at x -65, -145 and -225; the fuel can shares x -105 with the fourth coin.
		for (int k = 0; k < 3; k++) Add<Trophy>("Trophy" + k, trophies, -65 - 80 * k, 1);

		// Mud at x -30 (grip 0.6), deep water at -90 (grip 0.8, snorkel needed, water position
		// 1.2) and snow at -180 (grip 0.5).
		Zone("MudZone", -30, EffectManager.EmitMode.mud, 0.6f, false, 0);
		Zone("DeepWater", -90, EffectManager.EmitMode.water, 0.8f, true, 1.2f);
		Zone("SnowZone", -180, EffectManager.EmitMode.snow, 0.5f, false, 0);
		// The river sits at the deep-water x, 5 to the side, with three materials.
		Izu river = Add<Izu>("River", null, -90, 0, 5);
		river.gameObject.AddComponent<Renderer>().materials = new Material[] { new Material(), new Material(), new Material() };
	}

	/// <summary>
	/// Each zone is tagged "EmitterTrigger" and its 20-wide collider covers x - 10 to x + 10.
	/// </summary>
	static void Zone(string name, float x, EffectManager.EmitMode emit, float grip, bool snorkel, float water)
	{
		EmitterTrigger et = Add<EmitterTrigger>(name, null, x);
		et.gameObject.tag = "EmitterTrigger";
		et.gameObject.AddComponent<Collider>().size = new Vector3(20, 10, 20);
		et.emit = emit;
		et.gripK = grip;
		et.NeedSnorkel = snorkel;
		et.waterPosition = water;
	}

	/// <summary>
	/// A loose wheel has only a renderer and a rigidbody.
	/// </summary>
	static GameObject LooseWheel(string name)
	{
		GameObject g = Make(name);
		g.AddComponent<Renderer>();
		g.AddComponent<Rigidbody>();
		return g;
	}

	// A car: its CarInfo, parts, wheels, axles and intakes, named and tagged as the scripts look them up.
	static GameObject Car(string name, int i)
	{
		GameObject car = Make(name);
		car.AddComponent<Rigidbody>();
		CarInfo info = car.AddComponent<CarInfo>();
		// Stats grow with i: for "Uaz" (i = 2), mass 1600, 130 hp, 230 Nm, 4WD, price 3500,
		// motorMax 1.4 and MaxFuel 30; only "Beetle" (i = 1) is RWD.
		info.Caption = name;
		info.Mass = (1100 + 250 * i).ToString();
		info.Power = (70 + 30 * i) + " hp";
		info.Torque = (110 + 60 * i) + " Nm";
		info.Traction = i == 1 ? "RWD" : "4WD";
		info.price = new int[] { 1500, 2000, 3500, 6000, 9000, 15000 }[i];

		CarControl cc = car.AddComponent<CarControl>();
		cc.motorMax = 1 + 0.2f * i;
		cc.motorPerformancePeak = 2.8f;
		CarSound cs = car.AddComponent<CarSound>();
		cs.MaxFuel = 20 + 5 * i;
		cs.engineMaxRPM = 5000;
		cs.engineGearUpSpeed = 8;
		cs.engineAudio = Add<AudioSource>("EngineSound", car);
		cs.engineExtraAudio = Add<AudioSource>("TurboSound", car);
		cs.skidAudio = Add<AudioSource>("SkidSound", car);
		UpgradesAndShaders us = car.AddComponent<UpgradesAndShaders>();
		us.reflectionMaterials = new Material[] { new Material { name = name + "_body" }, new Material { name = name + "_chrome" }, new Material { name = name + "_window" } };
		us.SupportMaterial = new Material { name = "support" };
		us.SupportColorDefault = Color.gray;
		us.Color1 = new Color(0.8f, 0.1f, 0.1f);
		us.Color2 = Color.white;
		us.Color3 = new Color(0.2f, 0.2f, 0.2f);
		car.AddComponent<CarVisuals>();

		SuspensionVisual sv = car.AddComponent<SuspensionVisual>();
		string[] wheels = { "FL", "FR", "RL", "RR" };
		CarWheel[] w = new CarWheel[4];
		for (int k = 0; k < 4; k++)
		{
			// Even k go left (x -0.8), odd right, and k below 2 go front (z 1.3), so wheels 0 to 3
			// are FL, FR, RL and RR, matching the assignments below.
			w[k] = Add<CarWheel>("Wheel" + wheels[k], car, k % 2 == 0 ? -0.8f : 0.8f, -0.3f, k < 2 ? 1.3f : -1.3f);
			w[k].gameObject.AddComponent<WheelCollider>();
			// Emitters are children of the car itself, not of the wheels.
			Add<ParticleSystem>("MudEmitter" + wheels[k], car);
			Add<ParticleSystem>("WaterEmitterShallow" + wheels[k], car);
			// Axles repeat the wheel's x and z, but the rear ones are named BL and BR.
			GameObject axle = Make("axle_" + new string[] { "FL", "FR", "BL", "BR" }[k], car, w[k].transform.localPosition.x, -0.3f, w[k].transform.localPosition.z);
			GameObject meshes = Make("Wheels", axle);
			float[] sizes = { 0.7f, 0.8f, 0.95f, 1.2f };
			// Four wheel meshes of growing size per axle, all tagged "wheel", with only the
			// smallest, wheel1, active.
			for (int n = 0; n < 4; n++)
			{
				GameObject mesh = Make("wheel" + (n + 1), meshes, 0, 0, 0, n == 0);
				mesh.tag = "wheel";
				mesh.AddComponent<Renderer>().size = new Vector3(sizes[n], sizes[n], 0.3f);
			}
		}
		cc.WheelFL = w[0]; cc.WheelFR = w[1]; cc.WheelRL = w[2]; cc.WheelRR = w[3];
		sv.FL = w[0].transform; sv.FR = w[1].transform; sv.BL = w[2].transform; sv.BR = w[3].transform;
		sv.AxleFront = Make("AxleFront", car, 0, -0.3f, 1.3f).transform;
		sv.AxleBack = Make("AxleBack", car, 0, -0.3f, -1.3f).transform;
		sv.CardanFront = Make("CardanFront", car).transform;
		sv.CardanBack = Make("CardanBack", car).transform;
		sv.SpringFrontLeft = Make("SpringFL", car).transform;
		sv.SpringFrontRight = Make("SpringFR", car).transform;
		sv.SpringBackLeft = Make("SpringBL", car).transform;
		sv.SpringBackRight = Make("SpringBR", car).transform;

		// All five springs are tagged "spring" and only spring_standard starts active.
		foreach (string s in new string[] { "spring_standard", "spring_lift", "spring_offroad", "spring_trophy", "spring_extreme" })
			Make(s, car, 0, 0, 0, s == "spring_standard").tag = "spring";
		// Each optional part starts inactive and carries its own name as its tag.
		foreach (string p in new string[] { "roofrack", "jerrycan", "snorkel", "lightbar" })
			Make(p, car, 0, 0, 0, false).tag = p;
		Make("ressora", car);
		// The snorkel intake sits 1 unit above the plain one.
		Make("AirIntake", car, 0, 0.5f, 1);
		Make("SnorkelAirIntake", car, 0, 1.5f, 0.9f);
		Make("CarPrizeTaker", car);
		Make("ShadowProjectorPlace", car, 0, 5);
		return car;
	}
}
