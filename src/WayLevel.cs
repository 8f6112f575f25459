/*
 * Runs one driving level. Awake copies the x range and surface settings of every object tagged
 * EmitterTrigger into an array and destroys those objects. Start spawns the car named in
 * PlayerPrefs and hands it to the camera, terrain pieces and prize pickups, then finds the pedals,
 * gauges and labels. Each frame, Update turns speed, RPM and fuel into needle angles, matches the
 * axles and air intakes against the stored ranges to set effects, grip and hydrolock stalls, and
 * blinks the stall message. SendInput turns the two pedals into gear, throttle and brake. Restart,
 * exit and next level all save money and the best trophy count before loading a scene.
 */
using UnityEngine;

public class WayLevel : MonoBehaviour {
	
	public int money = 0;
	public int trophys = 0;
	
	
	/// <summary>
	/// Snapshot of one emitter trigger: the x range between its collider bounds, plus the settings
	/// applied while an axle or air intake lies strictly inside that range.
	/// </summary>
	private struct LevelEmitter{
		public float xmin;
		public float xmax;
		public EffectManager.EmitMode emit;
		public float GripK;
		public float WaterPosition;
		public bool NeedSnorkel;
	}
	
	
	Transform CarStartPos;
	string playerCar;
	
	public GameObject car;
	
	UpgradesAndShaders us;
	// for FPS calculate
	
	string DebugInfoFPS;
	public bool showFps = false;
	private float FPSdeltaCheck;
	
	private float LastFPSTimeCheck;
	public float lastFPS;
	private float fps = 0;
	// pedals
	BtnAcceleration ba;
	BtnReverse bb;
	
	// instrumentals
	Transform SpeedometerArrowPivot;
	Transform TachometerArrowPivot;
	Transform FuelArrowPivot;
	
	CarSound cs;
	public CarControl cc;
	
	Vector3 MoveDirection;
	
	UILabel moneyLabel;
	UILabel trophyLabel;
	
	public Camera cam;
	
	
	
	
	int lmTerrain;
	
	
	
	public float EndLevel;
	
	float MoneyTaken;
	
	/// <summary>
	/// One threshold used against squared forward speed, angular speed, squared sideways speed and
	/// pedal values, which are always 0 or 1.
	/// </summary>
	private static float GEARSPEEDMIN = .2f;
	
	

	// way level
	bool ended = false;
	
	public Transform btnJerrycan;
	

	// messages
	
	public Transform MsgNoFuel;
	public Transform MsgHydrolock;
	
	// emitters
	EffectManager em;
	
	/// <summary>
	/// Filled once in Awake and scanned in full on every Update; where ranges overlap, the later
	/// array entry overwrites the earlier one.
	/// </summary>
	LevelEmitter[] emitters;
	
	Transform axleBack;
	Transform axleFront;
	
	/// <summary>
	/// Keeps Update from reading the axle and intake transforms before LoadPlayerCarToWay has found
	/// them.
	/// </summary>
	bool carIsLoaded= false;
	
	Transform CarAirIntake;
	Transform CarSnorkelAirIntake;
	
	
	/// <summary>
	/// While this is true, SendInput gives zero for both pedals and the emitter scan starts no new
	/// stall.
	/// </summary>
	bool engineStopped = false;
	
	//  msgMode = 0 - nothing
	// 			 1 - hudrolock
	//			 2 - no fuel
	public int msgMode = 0;
	
	
	void Awake(){
		Application.targetFrameRate = 60;
		GameObject[] emitterObjects = GameObject.FindGameObjectsWithTag("EmitterTrigger");
		
		// The array is sized to the number of tagged objects, and cnt fills it in the same order
		// the loop visits them.
		emitters = new LevelEmitter[emitterObjects.GetLength(0)];
		
		int cnt = 0;
		foreach (GameObject g in emitterObjects){
			emitters[cnt].xmin = g.collider.bounds.min.x;
			emitters[cnt].xmax = g.collider.bounds.max.x;
			EmitterTrigger et = (EmitterTrigger) g.GetComponent(typeof(EmitterTrigger));
			emitters[cnt].emit = et.emit;
			emitters[cnt].GripK = et.gripK;
			emitters[cnt].NeedSnorkel = et.NeedSnorkel;
			emitters[cnt].WaterPosition = et.waterPosition;
			cnt ++;
			
		}
		
		// The triggers are destroyed only after every entry is copied; from here on Update reads
		// nothing but the copied values.
		foreach (GameObject g in emitterObjects){
			Destroy(g);
		}
	}
	
	
	
	
	// Use this for initialization
	void Start () {
		
		em = (EffectManager) GameObject.Find("_EffectManager").GetComponent(typeof(EffectManager));

		
		lmTerrain = 1024;
		
		
		CarStartPos = GameObject.Find("CarStartPos").transform;
		
		
		playerCar = GetPlayerCar();
		
		// This must run before the camera and InitTerrainParts calls below, because they read
		// car.transform.
		LoadPlayerCarToWay();
		
		CamFollowCar camf = (CamFollowCar) GameObject.Find("Cam").GetComponent(typeof(CamFollowCar));
		cam = GameObject.Find("Cam").camera;
		
		camf.cartr = car.transform;
		camf.minx = EndLevel;
		
		ba = (BtnAcceleration) GameObject.Find("Pedal_A").GetComponent(typeof(BtnAcceleration));
		bb = (BtnReverse) GameObject.Find("Pedal_B").GetComponent(typeof(BtnReverse));
		
		SpeedometerArrowPivot = GameObject.Find("SpeedometerArrowPivot").transform;
		TachometerArrowPivot = GameObject.Find("TachometerArrowPivot").transform;
		FuelArrowPivot = GameObject.Find("FuelArrowPivot").transform;
		
		// CorrectCarPosition slowly turns the car to face this negative-x direction.
		MoveDirection = new Vector3(-1,0,0);
		
		
		moneyLabel = (UILabel)  GameObject.Find("CoinCountLabel").GetComponent(typeof(UILabel));
		trophyLabel = (UILabel)  GameObject.Find("TrophyCountLabel").GetComponent(typeof(UILabel));
		
		// Both the visible terrain and its "-collider" twin must exist under these exact names, or
		// .transform on the null result throws.
		InitTerrainParts( Application.loadedLevelName);
		InitTerrainParts( Application.loadedLevelName+"-collider");
		
		money = PlayerPrefs.GetInt("Money", 0);
		// Adding zero only refreshes the labels; it leaves MoneyTaken unchanged.
		AddMoney(0);
		AddTrophy(0);
		
		CountCoins();
		
	}
	
	
	
	
	
	
	/// <summary>
	/// Gives the car transform to the TerrainPiecable on the named object and marks it inited; an
	/// object without that component is left alone.
	/// </summary>
	public void InitTerrainParts(string caption){
			Transform terrain = GameObject.Find(caption).transform;
			
			TerrainPiecable tp = (TerrainPiecable) terrain.gameObject.GetComponent(typeof(TerrainPiecable));
			if (tp){
				tp.playerCar =car.transform;
				tp.inited = true;
			}
	}
	
	
	/// <summary>
	/// money starts from the saved total, while MoneyTaken counts only this session: saved 100 plus
	/// a 5 coin gives money 105 and MoneyTaken 5.
	/// </summary>
	public void AddMoney(int addCount){
		money = money+addCount;
		moneyLabel.text = money.ToString();
		MoneyTaken = MoneyTaken + addCount;
	}
	
	/// <summary>
	/// Only refills the tank; a stalled engine stays off until StartEngine is called.
	/// </summary>
	public void AddFuel(){
		cs.Fuel = cs.MaxFuel;
	}
	
	public void AddTrophy(int addCount){
		trophys = trophys +addCount;
		trophyLabel.text = trophys.ToString();
	}
	
	/// <summary>
	/// The three component Init calls run before LoadUpgrades and SetupAllUpgrades, so upgrades are
	/// applied to components that are already set up.
	/// </summary>
	public void LoadPlayerCarToWay(){
		
		car = (GameObject) Instantiate(Resources.Load(playerCar, typeof(GameObject)));
		
		
		car.transform.position= CarStartPos.position;
		car.transform.rotation = CarStartPos.rotation;
		car.name = playerCar;
		
		us = (UpgradesAndShaders) car.GetComponent(typeof(UpgradesAndShaders));
		us.Init();
		
		cs = (CarSound) car.GetComponent(typeof(CarSound));
		cc = (CarControl) car.GetComponent(typeof(CarControl));
		
		cc.Init ();
		// Freezing z position and y rotation keeps the car moving in the XY plane of the track.
		car.rigidbody.constraints = (RigidbodyConstraints.FreezePositionZ |  RigidbodyConstraints.FreezeRotationY);
		
		cs.Init();
		
		us.LoadUpgrades();
		us.SetupAllUpgrades();
		
		
		// The jerrycan button is shown only when upgrade 17 has status 3.
		btnJerrycan.gameObject.SetActive(us.upgrades[17].status == 3);
		
		// CarsQuality defaults to 2, so the Racer prefab is spawned unless the setting was saved
		// as 0.
		if (PlayerPrefs.GetInt("CarsQuality", 2)>0){
			GameObject racer = (GameObject) Instantiate(Resources.Load("Racer", typeof(GameObject)));
			racer.transform.position= GameObject.Find("RacerPosition").transform.position;
			racer.transform.rotation = GameObject.Find("RacerPosition").transform.rotation;
			racer.transform.parent = GameObject.Find("RacerPosition").transform;
		}
		
		
		if (((us.upgrades[0].count>0)) && ((us.upgrades[0].status == 3))){
			GameObject.Find("Btn_Planks").SetActive(true);
		}
		
		
		ShadowFollow sf = (ShadowFollow) GameObject.Find("ShadowProjector").GetComponent(typeof(ShadowFollow));
		sf.projectorPlace= GameObject.Find("ShadowProjectorPlace").transform;
		
		sf.InitDirection();
		
		sf.inited = true;
		
		
		InitPrizes();
		
		
		SuspensionVisual sv = (SuspensionVisual) car.GetComponent(typeof(SuspensionVisual));
		
		sv.Init();
		
		axleBack = GameObject.Find("AxleBack").transform;
		axleFront = GameObject.Find("AxleFront").transform;

		// These two intakes are what the hydrolock check in Update compares against the water
		// level.
		CarAirIntake = GameObject.Find("AirIntake").transform;
		CarSnorkelAirIntake = GameObject.Find("SnorkelAirIntake").transform;
		
		carIsLoaded = true;
		
	}
	
	
	string GetPlayerCar(){
		return PlayerPrefs.GetString("PlayerCar", "nocar");
	}

	
	// Update is called once per frame
	void Update () {
		
		if (showFps){
			fps = fps +1;
		}
		
		// Speed in m/s times 3.6 gives km/h, and each km/h turns the needle 1.73°: 0 km/h gives
		// 43° and 50 km/h gives -43.5°.
		SpeedometerArrowPivot.transform.localRotation = Quaternion.Euler( new Vector3(0,0,(43 - 1.73f*(3.6f*cs.gameObject.rigidbody.velocity.magnitude))));
		// 0 rpm gives 45°, 1250 rpm gives 0° and 5000 rpm gives -135°.
		TachometerArrowPivot.transform.localRotation = Quaternion.Euler( new Vector3(0,0,(180 * (-0.0002f*cs.engineRPM + 0.25f))));
		// A full tank gives -184.26° and an empty one 0.74°.
		FuelArrowPivot.transform.localRotation = Quaternion.Euler( new Vector3(0,0,(0.74f - 185 * (cs.Fuel/cs.MaxFuel))));
		
		
		
		// A range matches only when a point lies strictly between xmin and xmax. The back axle
		// sets the rear effect mode, skid sound mode, water position and grip; the front axle sets
		// the front mode, water position and grip, so grip comes from whichever match is processed
		// last.
		if (carIsLoaded==true){
			foreach(LevelEmitter emitter in emitters){
					if (emitter.xmax>axleBack.position.x){
						if (emitter.xmin<axleBack.position.x){
						this.em.emitModeB = emitter.emit;
						// Surface grip is scaled by the car's wheel upgrade factor.
						cc.ForwardWheelFriction.grip = emitter.GripK*cc.UpgradeWheelK;
						cs.SkidAudiomode = emitter.emit;
						cs.SkidWaterPosition = emitter.WaterPosition;
						}
					}
					
					if (emitter.xmax>axleFront.position.x){
						if (emitter.xmin<axleFront.position.x){
						this.em.emitModeF = emitter.emit;
						cc.ForwardWheelFriction.grip = emitter.GripK*cc.UpgradeWheelK;
						cs.SkidWaterPosition = emitter.WaterPosition;
						}
					}
					
					
					// With upgrade 12 at status 3, the snorkel intake is tested; otherwise the
					// normal intake is. Either one stalls the engine once it is below the water
					// surface inside a snorkel range.
					if (emitter.NeedSnorkel==true){
						if (us.upgrades[12].status == 3){
							if (emitter.xmax>CarSnorkelAirIntake.position.x){
							if (emitter.xmin<CarSnorkelAirIntake.position.x){
								if (engineStopped==false){
								if (CarSnorkelAirIntake.position.y<emitter.WaterPosition){
									 // engine stops
									StopEngine("hydrolock");
								}
								}
							}
							}
						} else {
							if (emitter.xmax>CarAirIntake.position.x){
							if (emitter.xmin<CarAirIntake.position.x){
								if (engineStopped==false){
								 if (CarAirIntake.position.y < emitter.WaterPosition){
									 
									 StopEngine("hydrolock");
									
								 }
								}
							}
							}
						}
						
					}
			}
		}
		if (msgMode == 1){
			// Alpha swings between 0 and 1 at 15 rad/s, about one blink every 0.42 s.
			SetSpriteAlpha(MsgHydrolock, 0.5f + 0.5f* Mathf.Sin(Time.timeSinceLevelLoad*15f));
		}
		
		if (msgMode == 2){
			SetSpriteAlpha(MsgNoFuel, 0.5f + 0.5f* Mathf.Sin(Time.timeSinceLevelLoad*15f));
		}	
		
		// Escape leaves the race after the finish and restarts while a stall message is showing.
		// Otherwise it opens the pause menu. A release holds for one frame, whatever number of
		// FixedUpdates that frame runs, so it is read here.
		if (Input.GetKeyUp (KeyCode.Escape)){
			if (ended){
				ExitRace();
			} else if (msgMode > 0) {
				RestartLevel();
			} else {
				SwitchGameGUIElements(false);
				SwitchMenuGUIElements(true);
			}
		}
		
	}
	
	
	/// <summary>
	/// The transform must carry a UISprite, or the cast result is null and setting alpha throws.
	/// </summary>
	void SetSpriteAlpha (Transform sprite, float a){
		UISprite s = (UISprite) sprite.gameObject.GetComponent(typeof(UISprite));
		s.alpha = a;
	}
	
	
	/// <summary>
	/// Update counts frames into fps, and here roughly every second of summed step time the count
	/// is moved to lastFPS. CorrectCarPosition runs once per physics step.
	/// </summary>
	void FixedUpdate () {
		if (showFps){
			FPSdeltaCheck += Time.deltaTime;
			
			if (FPSdeltaCheck > 1.0f){
				LastFPSTimeCheck = Time.realtimeSinceStartup;
				lastFPS = fps;
				fps = 0;
				FPSdeltaCheck = 0f;
			}
			
			DebugInfoFPS = "FPS:"+lastFPS.ToString("00.00");
			
		}
		
		CorrectCarPosition();		
		
	}

	
	void SwitchGameGUIElements(bool bShow){
		// Passing true includes inactive children, so hidden panels can be found again to show
		// them.
		foreach (Transform child in GameObject.Find("UI").GetComponentsInChildren<Transform>(true)){
			if (child.gameObject.name == "HudPanel"){
				child.gameObject.SetActive(bShow);
			}
		}
	}
	
	void SwitchMenuGUIElements(bool bShow){
		foreach (Transform child in GameObject.Find("UI").GetComponentsInChildren<Transform>(true)){
			if ((child.gameObject.name == "MainMenu") || (child.gameObject.name == "ShadePanel")){
				child.gameObject.SetActive(bShow);
			}
		}
	}	
	
	void CorrectCarPosition(){

		// Each step pulls z 2% of the way back to the start z and turns the rotation 1% toward
		// MoveDirection, undoing drift off the track plane.
		car.transform.position = Vector3.Lerp (car.transform.position, new Vector3(car.transform.position.x, car.transform.position.y, CarStartPos.position.z), 0.02f);
		car.transform.rotation = Quaternion.Lerp(car.transform.rotation, Quaternion.LookRotation(MoveDirection), 0.01f);
	}	
	
	void OnGUI() {
			if (showFps){
				GUI.Label(new Rect (150,400,100,100),DebugInfoFPS);
			}
	}
	
	
	/// <summary>
	/// A bool parameter is passed by value, so the caller must store the returned brakeRelease and
	/// pass it back on the next call. Each pedal counts as 1 only while the engine runs and fuel is
	/// above 0.1.
	/// </summary>
	public bool SendInput(CarControl Car, bool reverseRequiresStop, bool brakeRelease) {
		   float steerInput = Mathf.Clamp(Input.GetAxis("Horizontal"), -1.0f, 1.0f);
		
			float motorInput = ((!engineStopped)  	&&  (ba.pressed) && (cs.Fuel>0.1))?1:0;
            float brakeInput = ((!engineStopped)	&&  (bb.pressed) && (cs.Fuel>0.1))?1:0;
		
			// Determine the direction the vehicle is moving
	        float dot = Vector3.Dot(Car.rigidbody.velocity, Car.transform.forward);
	        // Determine the sideways movement of the vehicle
	        float skid = Vector3.Dot(Car.rigidbody.velocity, Car.transform.right);
	        float ang = Car.rigidbody.angularVelocity.magnitude;
	
	        // Square the dot to get the absolute value and hence speed (can't use magnitude as we could be reverse)
	        float sqrMag = dot * dot;
	        skid *= skid;
	
	        // What the car is handed as motorInput and brakeInput, picked from the pedals by gear
	        float carMotorInput = 0;
	        float carBrakeInput = 0;
	
	        //
	        // Reverse requires stop
	        //
	        if (reverseRequiresStop)
	        {
	            // Have we stopped
	            if (sqrMag < GEARSPEEDMIN && brakeInput == 0 && motorInput == 0)
	            {
	                // Allow the trigger to release again, ready for next change of direction
	                brakeRelease = true;
	                // Pop the transmission into neutral
	                Car.gearInput = 0;
	            }
	
	            // Trigger has been released and stopped
	            if (brakeRelease)
	            {
	                // Near a stop (forward speed below about 0.45), the B pedal picks reverse; the
	                // A pedal is checked after it, so pressing both picks forward.
	                if (sqrMag < GEARSPEEDMIN)
	                {
	                    if (brakeInput > 0)
	                        Car.gearInput = -1;
	
	                    if (motorInput > 0)
	                        Car.gearInput = 1;
	                }
	                // Moving forwards or backwards (with sanity check to ensure we don't shift into forwards when reversing, or vice versa)
	                else if (ang < GEARSPEEDMIN && skid < GEARSPEEDMIN)
	                {
	                    // Shifts only while the car is barely spinning or sliding: rolling forward
	                    // in reverse gear with either pedal pressed puts it into gear 1.
	                    if (dot > 0 && Car.gearInput <= 0)
	                    {
	                        if (motorInput > 0 || brakeInput > 0)
	                            Car.gearInput = 1;
	                    }
	
	                    if (dot < 0 && Car.gearInput >= 0)
	                    {
	                        if (motorInput > 0 || brakeInput > 0)
	                            Car.gearInput = -1;
	                    }
	                }
	            }
	
	            // Coming to a stop and reversing direction
	            // Only, respond to the RT (brake input) if we have stopped or are already reversing
	            if (Car.gearInput < 0)
	            {
	                // In reverse gear the pedals swap roles: B drives and A brakes.
	                carMotorInput = brakeInput;    // > 0 in reverse gear is backwards (in most racing games RT (right trigger) on an XBOX controller is wired as the brake...
	                carBrakeInput = motorInput;
	            }
	            else
	            {
	                carMotorInput = motorInput;	// forward gears
	                carBrakeInput = brakeInput;       // right trigger is being used as brake
	            }
	
	            // If brakes are pressed release braking, ready for next use of RT
	            if (carBrakeInput > 0)
	                brakeRelease = false;
	        }
	        //
	        // Reverse doesn't require a full stop
	        //
	        else
	        {
	           // going forward - RT is forward gear
	            if (dot > GEARSPEEDMIN)
	            {
	                Car.gearInput = 1;
					carMotorInput = motorInput;
	                carBrakeInput = brakeInput;
	            }
	            // we are going backwards or stationary
	            // (RT is also reverse gear, basically backwards is negative, forwards is positive regardless of the Y-axis orientation of the LS)
	            else if (dot <= GEARSPEEDMIN && brakeInput > GEARSPEEDMIN)
	            {
	                // When stopped or rolling back with B pressed, the car reverses under B with
	                // no braking.
	                Car.gearInput = -1;
					carMotorInput = brakeInput;
	                carBrakeInput = 0;
	            }
	            else if (motorInput > GEARSPEEDMIN && brakeInput <= 0)
	            {
	                Car.gearInput = 1;
						carMotorInput = motorInput;
		                carBrakeInput = 0; 
	            }
	            else if (motorInput > GEARSPEEDMIN)
	            {
	                Car.gearInput = 1;
	            }
	            else if (brakeInput > GEARSPEEDMIN)
	            {
	                Car.gearInput = -1;
	            }
	            else
	            {
	                // With no pedal pressed, the car stays in neutral and gets no throttle or
	                // brake.
	                Car.gearInput = 0;
	            }
	
	            // In this mode the flag is always returned as false.
	            brakeRelease = false;    // allow brake to be used for change of direction (reverse)
	        }
		   
		   Car.steerInput = steerInput;
			Car.motorInput = carMotorInput;
			Car.brakeInput = carBrakeInput;
			
			return(brakeRelease);
	}
	
	
	/// <summary>
	/// The trophys field starts from zero on every load, so only the best count saved by
	/// SaveTrophys carries over.
	/// </summary>
	public void RestartLevel(){
		PlayerPrefs.SetInt("Money", money);	
		SaveTrophys();
		Application.LoadLevel(Application.loadedLevelName);
	}
	
	public void ReturnToRace(){
		SwitchGameGUIElements(true);
		SwitchMenuGUIElements(false);
	}	
	
	public void ExitRace(){
		PlayerPrefs.SetInt("Money", money);
		SaveTrophys();		
		Application.LoadLevel("garage");
	}
	
	/// <summary>
	/// Each level keeps its own key (level name plus "trophys"), and the stored value is only ever
	/// raised.
	/// </summary>
	void SaveTrophys(){
		int maxTrophys = PlayerPrefs.GetInt(Application.loadedLevelName+"trophys", 0);
		if (trophys>maxTrophys){
			PlayerPrefs.SetInt(Application.loadedLevelName+"trophys", trophys);	
		}
	}
	
	
	/// <summary>
	/// Returns whichever of the four points is nearest p1; if none is closer than 1000, it returns
	/// Vector3.zero.
	/// </summary>
	Vector3 NearestPoint(Vector3 p1, Vector3 pn1, Vector3 pn2, Vector3 pn3, Vector3 pn4){
		float minPath = 1000f;
		float path = 10000f;
		Vector3[] ps = new Vector3[]{pn1, pn2, pn3, pn4};
		Vector3 near = Vector3.zero;
		
		
		for(int j = 0; j < 4; j++){
			path = (p1 - ps[j]).magnitude;
			if (path < minPath){
				minPath = path;
				near = ps[j];
			}
		}

		return near;
	}		
	
	/// <summary>
	/// Gives every child under AllCoins, AllFuel and AllTrophys the car's prize-taker transform;
	/// each child must carry the matching component.
	/// </summary>
	void InitPrizes(){
		Transform PrizeTaker = GameObject.Find ("CarPrizeTaker").transform;
		
		foreach (Transform child in GameObject.Find("AllCoins").transform){
			Coin coin = (Coin) child.gameObject.GetComponent(typeof(Coin));
			coin.InitCoin(PrizeTaker);
		}
		
		foreach (Transform child in GameObject.Find("AllFuel").transform){
			Fuel fuel = (Fuel) child.gameObject.GetComponent(typeof(Fuel));
			fuel.InitFuel(PrizeTaker);			
		}
		
		foreach (Transform child in GameObject.Find("AllTrophys").transform){
			Trophy trophy = (Trophy) child.gameObject.GetComponent(typeof(Trophy));
			trophy.InitTrophy(PrizeTaker);			
		}
		
	}	
	
	
	/// <summary>
	/// An empty reason stops the engine without a message. Clearing both pedals and setting ended
	/// makes Escape leave the race from here on. MaxLevel is raised only when this level number is
	/// higher than the saved one.
	/// </summary>
	public void EndScene (){
		
		SaveTrophys();
		
		AudioManager am = (AudioManager) GameObject.Find("_AudioManager").GetComponent(typeof(AudioManager));
		am.StopMusic();
		am.PlaySound("finish");
		StopEngine(string.Empty);
		
		EndSceneScript ess = (EndSceneScript) GameObject.Find("UI").GetComponent(typeof(EndSceneScript));
		ess.EndSceneStart();
		
		bb.pressed = false;
		ba.pressed = false;
		ended = true;
		
		GameObject FinishSalute = (GameObject) Instantiate(Resources.Load("FinishSalute", typeof(GameObject)));
		FinishSalute.transform.position= car.transform.position;
		FinishSalute.particleSystem.enableEmission = true;
		
		int maxLevel = PlayerPrefs.GetInt("MaxLevel", 1);
		
		int thisLevel = ExtractLevelNumber(Application.loadedLevelName);
		if (thisLevel>maxLevel){
			PlayerPrefs.SetInt("MaxLevel", thisLevel);
		}
		
	}
	
	/// <summary>
	/// Skips the first three characters: "way12" gives 12, and NextLevel then loads "way13". A
	/// non-numeric tail throws FormatException.
	/// </summary>
	int ExtractLevelNumber(string levelName){
		return int.Parse(levelName.Substring(3, levelName.Length-3));
    }
	
	void CountCoins(){
		int coinsCount = 0;
		Transform AllCoins = GameObject.Find ("AllCoins").transform;
		foreach (Transform child in AllCoins){
			Coin coin = (Coin) child.gameObject.GetComponent(typeof(Coin));
			coinsCount = coinsCount + coin.money;
		}
	}
	
	
	public void NextLevel(){
		PlayerPrefs.SetInt("Money", money);	
		SaveTrophys();	
		Application.LoadLevel("way"+(ExtractLevelNumber(Application.loadedLevelName)+1));
	}
	
	/// <summary>
	/// Only "hydrolock" and "nofuel" set a message mode and play the alarm; any other reason just
	/// silences and stops the engine.
	/// </summary>
	public void StopEngine(string reason){
			if (reason == "hydrolock"){
				msgMode = 1;
				AudioManager am = (AudioManager) GameObject.Find("_AudioManager").GetComponent(typeof(AudioManager));
				am.PlaySound("alarm");
				
				MsgHydrolock.gameObject.SetActive(true);
				
			}
			
			if (reason == "nofuel"){
				msgMode = 2;
				AudioManager am = (AudioManager) GameObject.Find("_AudioManager").GetComponent(typeof(AudioManager));
				am.PlaySound("alarm");
				MsgNoFuel.gameObject.SetActive(true);
			}
			
		engineStopped = true;
		
		cs.EngineStopped = true;
		cs.engineAudioIdleVolume = 0f;
	}
	
	/// <summary>
	/// Clears the stall and the message mode, but hides only the no-fuel sprite, and stops the
	/// audio on the object named "alarm".
	/// </summary>
	public void StartEngine(){

		engineStopped = false;
		
		cs.EngineStopped = false;
		msgMode = 0;
		MsgNoFuel.gameObject.SetActive(false);
		GameObject.Find("alarm").audio.Stop();
		cs.engineAudioIdleVolume = 0.4f;
		
	}	
	
}
