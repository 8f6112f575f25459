/*
 * Keeps a car's catalogue of upgrades: it applies and reverts their effects on the driving, sound
 * and wheel components and on the visible parts. It also saves fitted upgrades and paint colours
 * in PlayerPrefs and picks reflection shaders by quality setting. Init must run first, because it
 * builds the catalogue, caches the components and records default fuel. LoadUpgrades then reads
 * saved statuses, and SetupAllUpgrades refits every saved upgrade and passes wheel meshes and hit
 * force to the wheels. InstallUpgrade first removes a clashing fitted upgrade of the same kind, or
 * the upgrades that depend on one being removed. It then multiplies tuning values, and removal
 * divides the same factors back out.
 */
using UnityEngine;

public class UpgradesAndShaders : MonoBehaviour {

	
	public CarControl cc;
	public CarSound cs;
	public CarVisuals cv;

	public Upgrade[] upgrades;
	/// <summary>
	/// Value handed to every wheel by SetupAllUpgrades; Init resets it to supportForceBeforeImpact
	/// and hub upgrades replace it.
	/// </summary>
	private float maxWheelForceBeforeImpact = 80000f;
	/// <summary>
	/// Baseline hit force; hub upgrades scale their own value by this over 100000, so with the
	/// default 80000 the Reinforced hubs give 200000*0.8 = 160000.
	/// </summary>
	public float supportForceBeforeImpact = 80000f;
	public Texture2D[] upgradeIcon;

	/// <summary>
	/// GameObject name used as the prefix of the upgrade PlayerPrefs keys.
	/// </summary>
	private string ThisCarName;

	public Material[] reflectionMaterials;
	public Material SupportMaterial;
	
	
	/// <summary>
	/// Scene name; InitShaders loads the cubemap "refl/&lt;name&gt;" from Resources.
	/// </summary>
	private string cubemap;
	/// <summary>
	/// Set by SetupAllUpgrades so the bulk refit plays no upgrade sound.
	/// </summary>
	public bool block_sound=false; 
	
	//paint colors
	public Color Color1;
	public Color Color2;
	public Color Color3;
	
	/// <summary>
	/// Captured in Init before any upgrade runs, so the fuel upgrade can scale from and restore the
	/// stock tank.
	/// </summary>
	private float defaultMaxFuel;
	
	/// <summary>
	/// Support colour restored when hubs are removed and at the start of SetupAllUpgrades.
	/// </summary>
	public Color SupportColorDefault;	
	
	/// <summary>
	/// One catalogue entry; multiplier fields are multiplied in on install and divided out on
	/// removal, so each kind's factors must stay the same between the two calls.
	/// </summary>
	[System.Serializable]
	public class Upgrade {
		public string Caption;
		public int Price;
		public float TorqueK;
		public float RedlineK;
		public float GearK;
		public float SpringHeight;
		public bool Snorkel;
		public string ShowPartName;
		public string HidePartName;
		/// <summary>
		/// SaveUpgrades stores 3 as 2, so 2 is the persisted fitted state that SetupAllUpgrades
		/// refits.
		/// </summary>
		public int status = 0;
		public float maxFuelK;
		public string kind;
		/// <summary>
		/// Index of the upgrade this one needs; removing that upgrade also removes this one if it
		/// is at status 3. At -1 it matches no index.
		/// </summary>
		public int upgradeRequred=-1;
		
		public float maxWheelHitForceBeforeImpact=90000f;
		
		public float spring;
		public bool isESP;
		public int levelRequred;
		
		/// <summary>
		/// InstallUpgrade raises count up to MaxCount; both are saved per index.
		/// </summary>
		public int count;
		public int MaxCount;
		public Color SupportMaterialColor;
		/// <summary>
		/// Copied straight to the car's wheel grip factor on install and reset to 1 on removal, not
		/// multiplied.
		/// </summary>
		public float GripK;
		public float WheelPowerK;
	}
	
	
	
	//install
	public void InstallUpgrade(int num, bool isOn) {
		
		
		if (!block_sound){
		// Looked up by object name on each call.
		AudioManager audioManager=(AudioManager)GameObject.Find("_AudioManager").GetComponent(typeof(AudioManager));
		audioManager.PlaySound("upgrade");}
		
		
		// Removing a fitted upgrade of the same kind first keeps multipliers from stacking;
		// refitting the same entry reverts it and then applies it again.
		if (isOn) DeinstallSameUpgrade(upgrades[num].kind);
		// Cascades to dependents, e.g. removing Roof Rack (3) also removes a jerrycan (17) or
		// lightbar (18) fitted this session.
		if (!isOn) DeinstallDependencyUpgrade(num);


		// The true argument includes inactive children, so hidden parts can be switched back on.
		Transform[] transforms = gameObject.GetComponentsInChildren<Transform>(true);
		if (upgrades[num].ShowPartName.Length>0) {
			foreach (Transform tr  in  transforms) {
				if (isOn) {
							// Among objects tagged with this kind, only the one named ShowPartName
							// stays active, e.g. spring_lift on and spring_standard off.
							if (tr.gameObject.tag==upgrades[num].kind) tr.gameObject.SetActive(tr.gameObject.name==upgrades[num].ShowPartName);
					      } else {
							// Removal restores stock looks per kind: wheel1, spring_standard,
							// accessories hidden; other kinds keep their current state.
							if (tr.gameObject.tag=="lightbar" && upgrades[num].kind=="lightbar") tr.gameObject.SetActive(false);
						 	if (tr.gameObject.tag=="wheel" && upgrades[num].kind=="wheel") tr.gameObject.SetActive(tr.gameObject.name=="wheel1");
						 	if (tr.gameObject.tag=="spring" && upgrades[num].kind=="spring") tr.gameObject.SetActive(tr.gameObject.name=="spring_standard");
							if (tr.gameObject.tag=="roofrack" && upgrades[num].kind=="roofrack") tr.gameObject.SetActive(false);
							if (tr.gameObject.tag=="jerrycan" && upgrades[num].kind=="jerrycan") tr.gameObject.SetActive(false);
							if (tr.gameObject.tag=="plank" && upgrades[num].kind=="plank") tr.gameObject.SetActive(false);
							if (tr.gameObject.tag=="snorkel" && upgrades[num].kind=="snorkel") tr.gameObject.SetActive(false);
						  }
				
			}
		}
		
		// Only parts whose active state differs are toggled; Extreme spring uses this to hide
		// "ressora".
		if (upgrades[num].HidePartName.Length>0) {
			foreach (Transform tr  in  transforms) {
			
				if (isOn) {
							if (tr.gameObject.activeSelf && tr.gameObject.name==upgrades[num].HidePartName) tr.gameObject.SetActive(false);
					      } else {
							if (!tr.gameObject.activeSelf && tr.gameObject.name==upgrades[num].HidePartName) tr.gameObject.SetActive(true);
						  }
				
			}
		}
		
		
		if (upgrades[num].kind=="spring"){
			 if (isOn) {
							// Raises the body by SpringHeight and lowers each wheel collider
							// locally by the same amount, e.g. Spring Lift moves the body up 0.1
							// and each collider down 0.1.
							transform.position+=Vector3.up*upgrades[num].SpringHeight;
							cc.WheelFL.collider.transform.localPosition-=Vector3.up*upgrades[num].SpringHeight;
							cc.WheelFR.collider.transform.localPosition-=Vector3.up*upgrades[num].SpringHeight;
							cc.WheelRL.collider.transform.localPosition-=Vector3.up*upgrades[num].SpringHeight;
							cc.WheelRR.collider.transform.localPosition-=Vector3.up*upgrades[num].SpringHeight;
					   }  else {
							cc.WheelFL.collider.transform.localPosition+=Vector3.up*upgrades[num].SpringHeight;
							cc.WheelFR.collider.transform.localPosition+=Vector3.up*upgrades[num].SpringHeight;
							cc.WheelRL.collider.transform.localPosition+=Vector3.up*upgrades[num].SpringHeight;
							cc.WheelRR.collider.transform.localPosition+=Vector3.up*upgrades[num].SpringHeight;
						 }
			
		}
		
		if (upgrades[num].kind=="wheel"){
			 if (isOn) {
							// Parts were toggled above first, so the new wheel model is active and
							// GameObject.Find inside the radius lookup can reach it.
							float radius = GetCurrentWheelRadius(upgrades[num].ShowPartName);
							Debug.Log("set new radius:"+radius);
							cc.WheelFL.SetWheelRadius(radius);
							cc.WheelFR.SetWheelRadius(radius);
							cc.WheelRL.SetWheelRadius(radius);
							cc.WheelRR.SetWheelRadius(radius);
							cc.UpgradeWheelK = upgrades[num].GripK;
							// E.g. Offroad wheels (0.7) turn a motorMax of 1000 into 700, and
							// removal divides it back to 1000.
							cc.motorMax *= upgrades[num].WheelPowerK;
							cc.motorPerformancePeak *= upgrades[num].WheelPowerK;
					   }  else {
							float radius = GetCurrentWheelRadius("wheel1");
							Debug.Log("return radius:"+radius);
							cc.WheelFL.SetWheelRadius(radius);
							cc.WheelFR.SetWheelRadius(radius);
							cc.WheelRL.SetWheelRadius(radius);
							cc.WheelRR.SetWheelRadius(radius);
							cc.UpgradeWheelK = 1;
							cc.motorMax /= upgrades[num].WheelPowerK;
							cc.motorPerformancePeak /= upgrades[num].WheelPowerK;
						 }
			
		}
		
		// Factors are applied only when above 0, so an unset field changes nothing and is never
		// divided by; cams have RedlineK 1, which leaves the RPM values as they are.
		if (upgrades[num].kind=="cams" || upgrades[num].kind=="flywheel" || upgrades[num].kind=="turbo") {
			 if (isOn) {
							if (upgrades[num].TorqueK>0) cc.motorMax *= upgrades[num].TorqueK;
							if (upgrades[num].TorqueK>0) cc.motorPerformancePeak *= upgrades[num].TorqueK;
							if (upgrades[num].RedlineK>0) {
															cs.engineMaxRPM *= upgrades[num].RedlineK;
															cs.engineGearUpSpeed *= upgrades[num].RedlineK;
														  }
					   }  else {
							if (upgrades[num].TorqueK>0) cc.motorMax /= upgrades[num].TorqueK;
							if (upgrades[num].TorqueK>0) cc.motorPerformancePeak /= upgrades[num].TorqueK;
							if (upgrades[num].RedlineK>0) {
															cs.engineMaxRPM /= upgrades[num].RedlineK;
															cs.engineGearUpSpeed /= upgrades[num].RedlineK;
														  }
						 }
			
		}
		
		if (upgrades[num].kind=="turbo") {
	                       if (isOn) {
							// Turbo also adds extra engine sound whose top volume equals TorqueK
							// (1.25 or 1.55).
							cs.engineExtraMinVolume = 0.1f;
							cs.engineExtraMaxVolume = upgrades[num].TorqueK;
					   }  else {
							
							cs.engineExtraMinVolume = 0;
							cs.engineExtraMaxVolume = 0;
							
						 }
			
		}
		
		if (upgrades[num].kind=="gearbox") {
			 if (isOn) {
							// Economy gearbox: ratio*0.77, torque*0.8; Power gearbox: ratio*1.55,
							// torque*1.15.
							cs.transmissionRatio *= upgrades[num].GearK;
							cc.motorMax *=upgrades[num].TorqueK;
							cc.motorPerformancePeak *=upgrades[num].TorqueK;
					   }  else {
							cs.transmissionRatio /= upgrades[num].GearK;
							cc.motorMax /=upgrades[num].TorqueK;
							cc.motorPerformancePeak /=upgrades[num].TorqueK;
						 }
		}
		
		if (upgrades[num].kind=="hubs") {
			 if (isOn) {
							// E.g. Titanium hubs with the default baseline: 330000*0.8 = 264000;
							// the wheels only see it when SetupAllUpgrades calls
							// SetMaxWheelHitForce.
							maxWheelForceBeforeImpact = upgrades[num].maxWheelHitForceBeforeImpact*(supportForceBeforeImpact/100000f);
							SupportMaterial.color = upgrades[num].SupportMaterialColor;
					   }  else {
							maxWheelForceBeforeImpact = supportForceBeforeImpact;
							SupportMaterial.color = SupportColorDefault;
						 }
			
		}
		
		if (upgrades[num].kind=="fuel") {
			 if (isOn) {
							// Tank becomes 1.5 times the stock capacity and is refilled, both on
							// install and on removal.
							cs.MaxFuel = defaultMaxFuel*1.5f;
							cs.Fuel = cs.MaxFuel;
					   }  else {
							cs.MaxFuel = defaultMaxFuel;
							cs.Fuel = cs.MaxFuel;
						 }
			
		}	
		
		//count
		if (upgrades[num].MaxCount>upgrades[num].count) upgrades[num].count=upgrades[num].MaxCount;
		
		// Status 3 marks an upgrade fitted in this session and status 1 one that was removed;
		// DeinstallSameUpgrade and DeinstallDependencyUpgrade only react to 3, and SetupAllUpgrades
		// only fits 2.
		if (isOn) upgrades[num].status = 3;
		if (!isOn) upgrades[num].status = 1;
	}
	
	
	/// <summary>
	/// Replaces any catalogue set in the Inspector with 21 fresh entries, fills indices 0 to 18,
	/// then caches the sibling components.
	/// </summary>
	public void Init() {
		//car_Init
		maxWheelForceBeforeImpact = supportForceBeforeImpact;
		
		ThisCarName = gameObject.name;
		upgrades = new Upgrade[21];
		for (int k=0;k<21;k++) {
			upgrades[k] = new Upgrade();
			upgrades[k].status=0;
			// Empty strings keep the Length checks in InstallUpgrade from reaching null.
			upgrades[k].HidePartName = string.Empty;
			upgrades[k].ShowPartName = string.Empty;
		}
		
		
		//upgrades
		//0
		upgrades[0].Caption="Reinforced wheel hubs";
		upgrades[0].kind = "hubs";
		upgrades[0].Price = 235;
		upgrades[0].maxWheelHitForceBeforeImpact = 200000;
		upgrades[0].SupportMaterialColor = new Color(0.9f,0.9f,0.9f);
		//1
		upgrades[1].Caption="Offroad cams";
		upgrades[1].kind = "cams";
		upgrades[1].RedlineK = 1;
		upgrades[1].TorqueK = 1.3f;
		upgrades[1].Price = 165;
		
		//2				
		upgrades[2].Caption="Spring Lift";
		upgrades[2].kind = "spring";
		upgrades[2].ShowPartName = "spring_lift";
		upgrades[2].SpringHeight=0.1f;
		upgrades[2].Price = 250;
		
		
		
		//3
		upgrades[3].Caption="Roof Rack";
		upgrades[3].kind = "roofrack";
		upgrades[3].ShowPartName = "roofrack";
		upgrades[3].Price = 180;
		
		
		//4
		upgrades[4].Caption="Economy Gearbox";
		upgrades[4].kind = "gearbox";
		upgrades[4].GearK = 0.77f;
		upgrades[4].TorqueK = 0.8f;
		upgrades[4].Price = 600;
		
		//5
		upgrades[5].Caption="Offroad Spring";
		upgrades[5].kind = "spring";
		upgrades[5].ShowPartName = "spring_offroad";
		upgrades[5].SpringHeight=0.18f;
		upgrades[5].Price = 600;
		
		//6
		upgrades[6].Caption="Offroad wheels";
		upgrades[6].kind = "wheel";
		upgrades[6].ShowPartName = "wheel2";
		upgrades[6].Price = 800;
		// Needs Offroad Spring; removing index 5 removes these wheels too. Trophy and Extreme
		// wheels work the same way with 9 and 13.
		upgrades[6].upgradeRequred = 5;
		upgrades[6].GripK = 2.0f;
		upgrades[6].WheelPowerK = 0.7f;
		//7
		upgrades[7].Caption="Power Gearbox";
		upgrades[7].kind = "gearbox";
		upgrades[7].GearK = 1.55f;
		upgrades[7].TorqueK = 1.15f;
		upgrades[7].Price = 650;
		
		//8
		upgrades[8].Caption="Large fuel tank";
		upgrades[8].kind = "fuel";
		upgrades[8].maxFuelK = 1.2f;
		upgrades[8].Price = 800;
		//9
		upgrades[9].Caption="Trophy Spring";
		upgrades[9].kind = "spring";
		upgrades[9].ShowPartName = "spring_trophy";
		upgrades[9].SpringHeight=0.25f;
		upgrades[9].Price = 900;
		
		//10
		upgrades[10].Caption="Trophy wheels";
		upgrades[10].kind = "wheel";
		upgrades[10].ShowPartName = "wheel3";
		upgrades[10].Price = 1265;
		upgrades[10].upgradeRequred = 9;
		upgrades[10].GripK = 6.0f;
		upgrades[10].WheelPowerK = 0.43f;
		
		//11
		upgrades[11].Caption="Turbokit STAGE1";
		upgrades[11].kind = "turbo";
		upgrades[11].TorqueK = 1.25f;
		upgrades[11].Price = 799;
		//12
		upgrades[12].kind = "snorkel";
		upgrades[12].ShowPartName = "snorkel";
		upgrades[12].Price = 180;
		//13
		upgrades[13].Caption="Extreme spring";
		upgrades[13].kind = "spring";
		upgrades[13].ShowPartName = "spring_extreme";
		upgrades[13].SpringHeight=0.55f;
		upgrades[13].HidePartName = "ressora";
		upgrades[13].Price = 1350;
		//14
		upgrades[14].Caption="Extreme wheels";
		upgrades[14].kind = "wheel";
		upgrades[14].ShowPartName = "wheel4";
		upgrades[14].Price = 1799;
		upgrades[14].upgradeRequred = 13;
		upgrades[14].GripK = 30;
		upgrades[14].WheelPowerK = 0.23f;
		
		//15
		upgrades[15].Caption="Turbokit STAGE2";
		upgrades[15].kind = "turbo";
		upgrades[15].TorqueK = 1.55f;
		upgrades[15].Price = 1499;
		//16
		upgrades[16].Caption="Titanium wheel hubs";
		upgrades[16].kind = "hubs";
		upgrades[16].Price = 560;
		upgrades[16].maxWheelHitForceBeforeImpact = 330000;
		upgrades[16].SupportMaterialColor = new Color(0.85f,0.85f,1);
		//17
		upgrades[17].kind = "jerrycan";
		upgrades[17].ShowPartName = "jerrycan";
		upgrades[17].Price = 50;
		upgrades[17].upgradeRequred =3;
		//18
		upgrades[18].kind = "lightbar";
		upgrades[18].ShowPartName = "lightbar";
		upgrades[18].Price = 230;
		upgrades[18].upgradeRequred=3;
		
		cc = (CarControl) gameObject.GetComponent(typeof(CarControl));
		cs = (CarSound) gameObject.GetComponent(typeof(CarSound));
		cv = (CarVisuals) gameObject.GetComponent(typeof(CarVisuals));
		// Read before any fuel upgrade is applied, so this is the stock capacity.
		defaultMaxFuel = cs.MaxFuel;
		
		InitShaders();
		
	}
	
	
	/// <summary>
	/// Resets all four wheels to the stock wheel1 radius, then reads status and count for indices 0
	/// to 19, defaulting to 0 when no key exists.
	/// </summary>
	public void LoadUpgrades() {
		//set wheel1 radius
		float radius = GetCurrentWheelRadius("wheel1");
		cc.WheelFL.SetWheelRadius(radius);
		cc.WheelFR.SetWheelRadius(radius);
		cc.WheelRL.SetWheelRadius(radius);
		cc.WheelRR.SetWheelRadius(radius);
		for (int k=0;k<20;k++) {
			upgrades[k].status=PlayerPrefs.GetInt(ThisCarName+"_UpgradeStatus"+k.ToString(), 0);
			upgrades[k].count=PlayerPrefs.GetInt(ThisCarName+"_UpgradeCount"+k.ToString(), 0);
		}
		
	}
	public void SaveUpgrades() {
		for (int k=0;k<20;k++) {
			int st = upgrades[k].status;
			// A session fit (3) is stored as 2 so the next SetupAllUpgrades refits it.
			if (st==3) st=2;
			PlayerPrefs.SetInt(ThisCarName+"_UpgradeStatus"+k.ToString(), st);
			PlayerPrefs.SetInt(ThisCarName+"_UpgradeCount"+k.ToString(), upgrades[k].count);
		}
		PlayerPrefs.Save();
	}
	
	
	
	/// <summary>
	/// Applies the scene cubemap to every reflection material and picks shaders by the
	/// "CarsQuality" setting (default 2). A value outside 0 to 3 leaves shaders unchanged, and a
	/// missing cubemap is only logged before null is assigned.
	/// </summary>
	public void InitShaders() {
		cubemap = Application.loadedLevelName;
		Cubemap cube = Resources.Load("refl/"+cubemap) as Cubemap;
		if (!cube) Debug.Log("Cubemap not loaded!");
		
		int q = PlayerPrefs.GetInt("CarsQuality",2);
		
		foreach (Material mat in reflectionMaterials) {
			mat.SetTexture("_Cube", cube);
			
			// The name checks are independent, so a name holding two keywords goes through both
			// branches.
			if (mat.name.Contains("body")) {
				switch (q) {
					case 0:
							mat.shader = Shader.Find("Bumped Specular");
							break;
					case 1:
							mat.shader = Shader.Find("RedDotGames/Mobile/Car Paint Low Detail");
							break;
					case 2:
							mat.shader = Shader.Find("RedDotGames/Mobile/Car Paint Medium Detail");
							break;
					case 3:
							mat.shader = Shader.Find("RedDotGames/Mobile/Car Paint High Detail");
							break;
							
				}
				// The field's current value is the fallback, so an unsaved colour keeps the
				// Inspector value.
				Color1 = LoadColor(mat.name, "_Color", Color1);
				mat.SetColor("_Color", Color1);
				Color2 = LoadColor(mat.name, "_SpecColor", Color2);
				mat.SetColor("_SpecColor", Color2);
				Color3 = LoadColor(mat.name, "_paintColor2", Color3);
				mat.SetColor("_paintColor2", Color3);
				
				mat.SetFloat("Shininess", 0.5f);
				mat.SetFloat("Gloss", 0.38f);
			}
			
			if (mat.name.Contains("chrome")) {
				// The saved colour goes into Color1, but the material's colour comes from the
				// quality switch below.
				Color1 = LoadColor(mat.name, "_Color", Color1);
				switch (q) {
					
					case 0:
							mat.shader = Shader.Find("Diffuse");
							mat.SetColor("_Color", Color.white);
							break;
							
					case 1:
							mat.shader = Shader.Find("Bumped Specular");
							mat.SetColor("_Color", new Color(0.9f, 0.9f, 0.9f));
							mat.SetColor("_Specular", Color.gray);
							break;
					case 2:
							mat.shader = Shader.Find("RedDotGames/Mobile/Car Chrome");
							mat.SetColor("_Color", new Color(0.73f, 0.73f, 0.73f));
							break;
					case 3:
							mat.shader = Shader.Find("RedDotGames/Mobile/Car Chrome");
							mat.SetColor("_Color", new Color(0.73f, 0.73f, 0.73f));
							break;
				}
				
				mat.SetFloat("Shininess", 0.8f);
				mat.SetFloat("Gloss", 0.9f);
				
			}
			
			
			if (mat.name.Contains("window")) {
				
				Color1 = LoadColor(mat.name, "_Color", Color1);
				
				switch (q) {
					case 0:
							mat.shader = Shader.Find("Diffuse");
							mat.SetColor("_Color", Color.black);
							break;
					case 1:
							mat.shader = Shader.Find("RedDotGames/Mobile/Car Glass");
							mat.SetColor("_Color", Color.gray);
							break;
							
					case 2:
							mat.shader = Shader.Find("RedDotGames/Mobile/Car Glass");
							mat.SetColor("_Color", new Color(0.33f, 0.33f, 0.33f));
							break;
					case 3:
							mat.shader = Shader.Find("RedDotGames/Mobile/Car Glass");
							mat.SetColor("_Color", new Color(0.33f, 0.33f, 0.33f));
							break;
							
				}
				
				mat.SetFloat("_FresnelPower", 0.2f);
			}
			
		}
	
	}
	
	/// <summary>
	/// Only records the new scene name; materials get the new cubemap only when InitShaders runs
	/// again.
	/// </summary>
	void OnLevelWasLoaded(int level) {
		cubemap = Application.loadedLevelName;
	}

	
	/// <summary>
	/// Each removal sets status 1 through InstallUpgrade, so the loop never removes an entry twice;
	/// entries at status 2 are not touched.
	/// </summary>
	void DeinstallSameUpgrade(string kind) {
		for (int i=0; i<upgrades.Length; i++)
		  if (upgrades[i].kind == kind && upgrades[i].status==3)
		    InstallUpgrade(i,false);
	}
	
	/// <summary>
	/// Recurses through InstallUpgrade, so a removal cascades along upgradeRequred chains.
	/// </summary>
	void DeinstallDependencyUpgrade(int number) {
		for (int i=0; i<upgrades.Length; i++)
		  if (upgrades[i].upgradeRequred == number && upgrades[i].status==3)
		    InstallUpgrade(i,false);
	}
	
	/// <summary>
	/// Must follow LoadUpgrades: every entry at status 2 is fitted and becomes 3. The wheel meshes
	/// are looked up afterwards so the now-active wheel model is found, and the hit force is passed
	/// on after the hubs have set it.
	/// </summary>
	public void SetupAllUpgrades() {
		block_sound=true;
		SupportMaterial.color = SupportColorDefault;
		
		for (int k=0;k<upgrades.Length;k++) {
			if (upgrades[k].status==2) InstallUpgrade(k, true);
		}
		
		
		block_sound=false;
		
		
		// Each axle's currently active "wheel"-tagged model becomes that wheel's mesh.
		cc.WheelRR.SetWheelMeshObject( getWheelMesh("axle_BR") );
		cc.WheelRL.SetWheelMeshObject( getWheelMesh("axle_BL") );
		cc.WheelFL.SetWheelMeshObject( getWheelMesh("axle_FL") );
		cc.WheelFR.SetWheelMeshObject( getWheelMesh("axle_FR") );
		
		cc.WheelRR.SetMaxWheelHitForce(maxWheelForceBeforeImpact);
		cc.WheelRL.SetMaxWheelHitForce(maxWheelForceBeforeImpact);
		cc.WheelFL.SetMaxWheelHitForce(maxWheelForceBeforeImpact);
		cc.WheelFR.SetMaxWheelHitForce(maxWheelForceBeforeImpact);
		
		
		
	}

	/// <summary>
	/// Colours every reflection material whose name contains mat and saves under each material's
	/// full name, which is the name InitShaders loads with.
	/// </summary>
	public void SetColor(string mat, string paint, Color color) {
		foreach (Material wmat in reflectionMaterials) {
			if (wmat.name.Contains(mat)) {
				wmat.SetColor(paint,color);
				SaveColor(wmat.name, paint, color);
				}
		}
	}
	
	/// <summary>
	/// Writes one float key per channel: object name + material + property + "r", "g", "b" or "a".
	/// PlayerPrefs.Save is not called here.
	/// </summary>
	public void SaveColor(string mat, string paint, Color color) {
		PlayerPrefs.SetFloat(gameObject.name+mat+paint+"r",color.r);
		PlayerPrefs.SetFloat(gameObject.name+mat+paint+"g",color.g);
		PlayerPrefs.SetFloat(gameObject.name+mat+paint+"b",color.b);
		PlayerPrefs.SetFloat(gameObject.name+mat+paint+"a",color.a);
	}
	
	/// <summary>
	/// Each channel falls back to def on its own when its key is missing.
	/// </summary>
	public Color LoadColor(string matName, string paint, Color def) {
		return new Color(
		PlayerPrefs.GetFloat(gameObject.name+matName+paint+"r",def.r),
		PlayerPrefs.GetFloat(gameObject.name+matName+paint+"g",def.g),
		PlayerPrefs.GetFloat(gameObject.name+matName+paint+"b",def.b),
		PlayerPrefs.GetFloat(gameObject.name+matName+paint+"a",def.a));
	}
	
	
	
	
	
/// <summary>
/// Zeroes the parent's local X rotation so the model stands upright, then returns half the height
/// of its world-space render bounds, e.g. 0.8 tall gives 0.4. Returns 0 when no active object has
/// the name.
/// </summary>
public float GetCurrentWheelRadius(string wheelname)
{
	GameObject wheel = GameObject.Find(wheelname);
	if (wheel) {
		wheel.transform.parent.localEulerAngles = new Vector3(0,wheel.transform.parent.localEulerAngles.y,wheel.transform.parent.localEulerAngles.z);
		return wheel.renderer.bounds.size.y/2;
		}	else return 0;
}





/// <summary>
/// Finds the axle object by name and its child "Wheels", then returns the first active
/// "wheel"-tagged child under it, or null when there is none.
/// </summary>
Transform getWheelMesh(string AxleName) {
	
    Transform axle = GameObject.Find(AxleName).transform;
	Transform wheels = null;
	foreach( Transform tr in axle ) if (tr.name=="Wheels") wheels = tr;
	foreach( Transform tr in wheels ) if (tr.tag=="wheel" && tr.gameObject.activeSelf) return tr;

	return null;
}








}
