/*
 * Drives a Unity WheelCollider on every physics step from motor and brake inputs. FixedUpdate
 * rebuilds the forward and sideways friction curves from the CarFrictionCurve settings and sets
 * torques. It also derives a drift factor that softens sideways stiffness as forward slip grows.
 * While the wheel is grounded, it reshapes both curves against the measured slip, scales them by
 * the ground material, and stores normalized slip ratios for the getters. Hard impacts tilt the
 * wheel mesh and can eventually detach it. The impact branch uses MeshObject, which only
 * SetWheelMeshObject assigns.
 */
using UnityEngine;

public class CarWheel : MonoBehaviour 
{
	//inputs
	public float motorInput;
	public float brakeInput;
	
	//preferences
	public float motorForceFactor = 1.0f;
	public float brakeForceFactor = 1.0f;
	public float sidewaysForceFactor = 1.0f;
	/// <summary>
	/// Target of the drift factor: sideways stiffness drops toward this multiplier once forward
	/// slip passes the peak.
	/// </summary>
	public float sidewaysDriftFriction = 0.35f;
	/// <summary>
	/// Divided by m_forwardFrictionPeak.y to scale the slip points of the forward curve, unless
	/// serviceMode is set.
	/// </summary>
	public float performancePeak = 2.8f;
	public float staticFrictionMax = 1500.0f;
	/// <summary>
	/// When true, the friction peaks are computed once in Awake; otherwise RecalculateStuff runs on
	/// every FixedUpdate.
	/// </summary>
	public bool optimized = false;
	public bool serviceMode = false;
	
	public CarFrictionCurve ForwardWheelFriction = new CarFrictionCurve();
	public CarFrictionCurve SidewaysWheelFriction = new CarFrictionCurve();
	
	//cache	
	private WheelCollider m_wheel;
	private Rigidbody m_rigidbody;
	
	//slip ratio limits
	private float m_forwardSlipRatio;
	private float m_sidewaysSlipRatio;
	
	//DynamicStuff
	private Vector2 m_forwardFrictionPeak = new Vector2(1.0f, 1.0f);
	private Vector2 m_sidewaysFrictionPeak = new Vector2(1.0f, 1.0f);
	
	//hit info
	private WheelHit m_wheelHit;
	
	//thrust by friction 
	private bool m_grounded;
	private float m_driftFactor = 1.0f;
	/// <summary>
	/// Scales grip values by the squared fixed step; at 0.02 s it is 0.02*0.02*2500 = 1, so curve
	/// values equal the configured grip.
	/// </summary>
	private float m_DeltaTimeFactor = 1.0f;
	
	// emitter
	public EffectManager effectManager;
	public string emitterName;
	private GameObject MudEmitter, WaterEmitter;
	private float emit;
	private bool isGame;

	private float defaultWheelRadius;
	private Rigidbody MainRigidbody;
	public bool isBroken;
	private Transform MeshObject;
	private float deformation;
	/// <summary>
	/// Only the part of a hit's force above this counts; each HitForceDivisor of excess adds 1 to
	/// deformation.
	/// </summary>
	private float MaxHitForce = 90000;
	private float HitForceDivisor = 90000;
	private string carName;
	private bool removed;
	
	private AudioManager audioManager;
	private bool isForward;
	private EffectManager.EmitMode emitForMe;
	
	/// <summary>
	/// Reads the live collider curve, so the result reflects the slip factor applied in the latest
	/// FixedUpdate.
	/// </summary>
	public float getForwardPeakSlip()
	{
		return m_wheel.forwardFriction.extremumSlip * m_forwardFrictionPeak.x;
	}
	
	public float getForwardMaxSlip()
	{
		return m_wheel.forwardFriction.asymptoteSlip;
	}
	
	public float getSidewaysPeakSlip()
	{
		return m_wheel.sidewaysFriction.extremumSlip * m_sidewaysFrictionPeak.x;
	}
	
	public float getSidewaysMaxSlip()
	{
		return m_wheel.sidewaysFriction.asymptoteSlip;
	}
	
	public Vector2 getSidewaysPeak()
	{
		return m_sidewaysFrictionPeak;
	}
	
	public Vector2 getSidewaysMax()
	{
		return new Vector2(m_wheel.sidewaysFriction.asymptoteSlip, CarWheelFriction.GetValue(CarWheelFriction.MCsideways, m_wheel.sidewaysFriction.asymptoteValue, m_wheel.sidewaysFriction.asymptoteSlip));
	}
	
	
	
	public float getForwardSlipRatio()
	{
		return m_forwardSlipRatio;
	}
	
	public float getSidewaysSlipRatio()
	{
		return m_sidewaysSlipRatio;
	}
	
	public float getDriftFactor()
	{
		return m_driftFactor;
	}
	
	public WheelCollider getWheelCollider()
	{
		return m_wheel;
	}
	 

	void Awake()
	{
		
		// Wheels whose names contain FL or FR use the front emit mode; all others use the rear
		// one.
		isForward = (this.gameObject.name.Contains("FL") || this.gameObject.name.Contains("FR"));
		audioManager = (AudioManager)GameObject.Find("_AudioManager").GetComponent(typeof(AudioManager));
		
		// Effect objects are looked up only in scenes whose name contains "way". Elsewhere they
		// stay null, and the effects branch below is skipped.
		isGame = (Application.loadedLevelName.Contains("way"));
		if (isGame)
		{
			effectManager = (EffectManager)GameObject.Find("_EffectManager").GetComponent(typeof(EffectManager));
			// The name suffix after its first five characters pairs this wheel with its emitters.
			emitterName = this.gameObject.name.Substring(5);
			MudEmitter = GameObject.Find("MudEmitter" + emitterName);
			WaterEmitter = GameObject.Find("WaterEmitterShallow" + emitterName);
			MainRigidbody = this.transform.root.rigidbody;
			carName = PlayerPrefs.GetString("PlayerCar","nocar");
		}
	
		m_wheel = (WheelCollider)gameObject.GetComponent(typeof(WheelCollider));
		m_rigidbody = m_wheel.attachedRigidbody;
		
		if (optimized)
		{
			RecalculateStuff();
		}
		defaultWheelRadius = m_wheel.radius;
	}
	
	public void RecalculateStuff()
	{
		Debug.Log("ForwardWheelFriction: " + ForwardWheelFriction.grip + "," + ForwardWheelFriction.gripRange + "," +  ForwardWheelFriction.drift);
		m_forwardFrictionPeak = CarWheelFriction.GetPeakValue(CarWheelFriction.MCforward, ForwardWheelFriction.grip, ForwardWheelFriction.gripRange, ForwardWheelFriction.drift);	
		m_sidewaysFrictionPeak = CarWheelFriction.GetPeakValue(CarWheelFriction.MCsideways, SidewaysWheelFriction.grip, SidewaysWheelFriction.gripRange, SidewaysWheelFriction.drift);
	}
	
	void FixedUpdate () 
	{
		// Recomputed every step so curve values track the current fixed timestep.
		m_DeltaTimeFactor = Time.fixedDeltaTime * Time.fixedDeltaTime * 2500;
		
		//pick-up hit
		m_grounded = m_wheel.GetGroundHit(out m_wheelHit);
		
		if (optimized == false)
		{
			RecalculateStuff();
		}
		
		// Example: motor 0.5 and brake 0.8 give -0.3. That selects brakeForceFactor, and the same
		// value drives the drift factor while airborne.
		float motorAmount = Mathf.Abs(motorInput) - brakeInput;
		
		//speed compensation
		float extremumSlipFactor = (serviceMode ? 1.0f : (performancePeak / m_forwardFrictionPeak.y));
		
		float forceFactor = (motorAmount >= 0.0f ? motorForceFactor : brakeForceFactor);
		m_wheel.forwardFriction = GetWheelFrictionCurve(ForwardWheelFriction, forceFactor, extremumSlipFactor);
		
		// Both inputs pass through SlipToTorque, so brake torque scales exactly like motor torque.
		m_wheel.motorTorque = SlipToTorque(motorInput); 
		m_wheel.brakeTorque = SlipToTorque(brakeInput);
		
		//get drift factor (via inverse lerp)
		m_driftFactor = Mathf.Lerp(1.0f, sidewaysDriftFriction, Mathf.InverseLerp(m_wheel.forwardFriction.extremumSlip * m_forwardFrictionPeak.x, m_wheel.forwardFriction.asymptoteSlip, Mathf.Abs(m_grounded ? m_wheelHit.forwardSlip : motorAmount)));
		
		//Sideways are not calculated via FixedSlopeController, so we don't care of bugs on replay
		forceFactor = (serviceMode ? 1.0f : m_driftFactor * sidewaysForceFactor);
		// m_driftFactor stays at 1 while slip is at or below the peak. It falls linearly to
		// sidewaysDriftFriction at asymptoteSlip. With peak 1, asymptote 2, slip 1.5 and 0.35, it
		// gives 0.675.
		m_wheel.sidewaysFriction = GetWheelFrictionCurve(SidewaysWheelFriction, forceFactor, 1.0f);
		
		//now fix immidiate product of bumps since forwards and sidewaysFrictinosCurve overwrite each other frame-to-frame
		if (m_grounded == true)
		{
			// Each strong hit tilts the mesh and accumulates deformation in proportion to the
			// excess force.
			if (m_wheelHit.force > MaxHitForce)
			{
				//fix hit effect
				MeshObject.transform.RotateAround(new Vector3(0.0f,0.0f,1.0f),0.3f * (m_wheelHit.force-MaxHitForce)/HitForceDivisor);
				deformation +=(m_wheelHit.force-MaxHitForce)/HitForceDivisor;
				
				//wheel effect
				if (UnityEngine.Random.Range(0f,1f)>0.5)
					audioManager.PlaySound("wheelimpact1");
				else
					audioManager.PlaySound("wheelimpact2");
				
				// After deformation passes 10, the wheel is detached once: the mesh is hidden,
				// forward drift grip is zeroed, the radius shrinks, and a loose prefab is spawned
				// in its place.
				if (deformation > 10.0f && removed == false)
				{
					removed = true;
					MeshObject.renderer.enabled = false;
					ForwardWheelFriction.drift = 0.0f;
					m_wheel.radius = 0.01f;
					
					string PrefabName;
					// Meshes named wheel1 use a car-specific prefab chosen by the saved player
					// car; other meshes map to Car_ plus their own name.
					if (MeshObject.name == "wheel1")
						PrefabName = carName + "_wheel";
					else
						PrefabName = "Car_" + MeshObject.gameObject.name;

					var looseWheel = Instantiate(Resources.Load ("Wheels/" + PrefabName, typeof(GameObject))) as GameObject;
					looseWheel.transform.position = MeshObject.transform.position;
					looseWheel.transform.rotation = MeshObject.transform.rotation;
					looseWheel.transform.localScale = MeshObject.transform.lossyScale;
				}
				
				//wheel "mend"
				ForwardWheelFriction.drift *= 0.95f;
				
			}
			
			
			
			//safe values						
			WheelFrictionCurve FSC = m_wheel.sidewaysFriction;
			// WheelFrictionCurve is a struct, so these are copies; edits take effect only when
			// assigned back below.
			WheelFrictionCurve FFC = m_wheel.forwardFriction;
			
			//extremums 
			m_forwardSlipRatio = GetWheelSlipRatio(m_wheelHit.forwardSlip, FFC.extremumSlip * m_forwardFrictionPeak.x, FFC.asymptoteSlip);
			// Ratios are measured against the curves just built, before the slope adjustments
			// below change them.
			m_sidewaysSlipRatio = GetWheelSlipRatio(m_wheelHit.sidewaysSlip, FSC.extremumSlip * m_sidewaysFrictionPeak.x, FSC.asymptoteSlip);
			
			//fix sideways to FixedSlopeController
			float absSlip = Mathf.Abs(m_wheelHit.sidewaysSlip);
			// Below the extremum slip, the extremum value is refitted through GetFixedSlope with
			// no slope term, then capped at staticFrictionMax.
			if (staticFrictionMax > FSC.extremumValue && absSlip < FSC.extremumSlip)
			{
				FSC.extremumValue = GetFixedSlope(CarWheelFriction.MCsideways, absSlip, FSC.extremumSlip, FSC.extremumValue, 0.0f);
				
				if (FSC.extremumValue > staticFrictionMax)
					FSC.extremumValue = staticFrictionMax;
			}
			
			// Past the asymptote slip, driftSlope adds value per unit of extra slip, so heavy
			// sliding keeps changing grip instead of staying flat.
			if (absSlip > FSC.asymptoteSlip)
			{
				FSC.asymptoteValue = GetFixedSlope(CarWheelFriction.MCsideways, absSlip, FSC.asymptoteSlip, FSC.asymptoteValue, SidewaysWheelFriction.driftSlope);
			}
			
			//fix forward
			absSlip = Mathf.Abs(m_wheelHit.forwardSlip);
			if (absSlip > FFC.asymptoteSlip)
			{
				FFC.asymptoteValue = GetFixedSlope(CarWheelFriction.MCforward, absSlip, FFC.asymptoteSlip, FFC.asymptoteValue, ForwardWheelFriction.driftSlope);
			}
			
			// Stiffness is scaled by (dynamicFriction+1)/2, so 0.4 gives 0.7. The added force
			// opposes the contact point's velocity and grows with its squared speed and the wheel
			// load.
			if (m_wheelHit.collider.sharedMaterial)
			{
				FFC.stiffness *= (m_wheelHit.collider.sharedMaterial.dynamicFriction + 1.0f) * 0.5f;
				FSC.stiffness *= (m_wheelHit.collider.sharedMaterial.dynamicFriction + 1.0f) * 0.5f;
				
				var s = m_rigidbody.GetPointVelocity(m_wheelHit.point);			
				m_rigidbody.AddForceAtPosition(s * s.magnitude * -m_wheelHit.force * m_wheelHit.collider.sharedMaterial.dynamicFriction * 0.001f, m_wheelHit.point);
			}
			
			// Writing both copies back makes the grounded adjustments apply to the next simulation
			// step.
			m_wheel.sidewaysFriction = FSC;
			m_wheel.forwardFriction = FFC;
			
			
			if (isGame)
			{
				if  (isForward)
				{
					// Mud emits |ratio|*10 particles, and snow emits |ratio|. Water emits the
					// larger of |ratio| and the body's x speed, and raises its emitter by
					// radius*emit/10.
					switch (effectManager.emitModeF )
					{
						case EffectManager.EmitMode.mud:
							MudEmitter.transform.position = m_wheelHit.point;
							emit = Mathf.Abs(m_forwardSlipRatio)*10.0f; 
							MudEmitter.particleSystem.Emit(Mathf.RoundToInt(emit));
						break;
						case EffectManager.EmitMode.water:
							emit = Mathf.Max(Mathf.Abs(m_forwardSlipRatio), Mathf.Abs(MainRigidbody.velocity.x));
							WaterEmitter.transform.position = new Vector3(m_wheelHit.point.x,this.transform.position.y+m_wheel.radius*emit/10.0f,m_wheelHit.point.z);
							WaterEmitter.particleSystem.startSpeed = m_forwardSlipRatio;
							WaterEmitter.particleSystem.Emit(Mathf.RoundToInt(emit));
						break;
						case EffectManager.EmitMode.snow:
							MudEmitter.transform.position = m_wheelHit.point;
							emit = Mathf.Abs(m_forwardSlipRatio); 
							MudEmitter.particleSystem.Emit(Mathf.RoundToInt(emit));
						break;
					}
				}
				else
				{
					// Rear wheels use the same rules, keyed on emitModeB.
					switch (effectManager.emitModeB)
					{
						case EffectManager.EmitMode.mud:
							MudEmitter.transform.position = m_wheelHit.point;
							emit = Mathf.Abs(m_forwardSlipRatio)*10.0f; 
							MudEmitter.particleSystem.Emit(Mathf.RoundToInt(emit));
						break;
						case EffectManager.EmitMode.water:
							emit = Mathf.Max(Mathf.Abs(m_forwardSlipRatio), Mathf.Abs(MainRigidbody.velocity.x));
							WaterEmitter.transform.position = new Vector3(m_wheelHit.point.x,this.transform.position.y+m_wheel.radius*emit/10.0f,m_wheelHit.point.z);
							WaterEmitter.particleSystem.startSpeed = m_forwardSlipRatio;
							WaterEmitter.particleSystem.Emit(Mathf.RoundToInt(emit));
						break;
						case EffectManager.EmitMode.snow:
							MudEmitter.transform.position = m_wheelHit.point;
							emit = Mathf.Abs(m_forwardSlipRatio); 
							MudEmitter.particleSystem.Emit(Mathf.RoundToInt(emit));
						break;
					}
				}
			}
		}
		
		else
		{
			// Airborne wheels report zero slip, so effects and callers see no slip.
			m_forwardSlipRatio = 0.0f;
			m_sidewaysSlipRatio = 0.0f;
		}
}

	/// <summary>
	/// Slip points scale with SlipFactor. With gripRange 0.5 and factor 2, extremumSlip is 2 and
	/// asymptoteSlip is 3. Values are grip and drift times m_DeltaTimeFactor.
	/// </summary>
	WheelFrictionCurve GetWheelFrictionCurve(CarFrictionCurve Friction, float Stiffness, float SlipFactor)
	{		
		return new WheelFrictionCurve()
		{
			//values
			extremumSlip = 1.0f * SlipFactor,
			extremumValue = Friction.grip * m_DeltaTimeFactor,
			
			asymptoteSlip = (1.0f + Friction.gripRange) * SlipFactor,
			asymptoteValue = Friction.drift * m_DeltaTimeFactor,
			
			//stiffness
			stiffness = Stiffness,
		};
	}
	
	/// <summary>
	/// In FixedUpdate, Time.deltaTime returns the fixed step. Input 1, mass 20, radius 0.5, scale 1
	/// and a 0.02 s step give 1*20/(0.5*1*0.02) = 2000.
	/// </summary>
	float SlipToTorque(float Slip)
	{
		return Slip * m_wheel.mass / (m_wheel.radius * m_wheel.transform.lossyScale.y * Time.deltaTime);
	}
	
	/// <summary>
	/// Maps slip to 0–1 below the peak, 1–2 between peak and max, and 2 plus the excess beyond,
	/// keeping the sign. With peak 1 and max 2, -1.5 gives -1.5 and 3 gives 3.
	/// </summary>
	float GetWheelSlipRatio(float Slip, float PeakSlip, float MaxSlip)
	{
		float absSlip = Slip >= 0.0f ? Slip : -Slip;
		
		float normalizedSlip;
		if ( absSlip < PeakSlip)
		{
			normalizedSlip = absSlip / PeakSlip;
		}
		else if ( absSlip < MaxSlip)
		{
			normalizedSlip = 1.0f + Mathf.InverseLerp(PeakSlip, MaxSlip, absSlip);
		}
		else
		{
			normalizedSlip = 2.0f + absSlip - MaxSlip;
		}
		return Slip >= 0.0f ? normalizedSlip : -normalizedSlip;
	}
	
	float GetFixedSlope(float[] Coefs, float absSlip, float asymSlip, float asymValue, float valueFactor)
	{
		// The stored value is divided by m_DeltaTimeFactor to return to unscaled units before the
		// lookup; the result is rescaled on return.
		float hf = CarWheelFriction.GetValue(Coefs, asymValue / m_DeltaTimeFactor, asymSlip);
		
		return CarWheelFriction.GetSlope(Coefs, absSlip, hf + (absSlip - asymSlip) * valueFactor) * m_DeltaTimeFactor;
	}
	
	/// <summary>
	/// Changes only the collider radius; defaultWheelRadius keeps the value captured in Awake.
	/// </summary>
	public void SetWheelRadius (float newRadius){
		m_wheel.radius = newRadius;
	}
	public void SetWheelMeshObject (Transform MeshObj){
		MeshObject = MeshObj;
	}
	
	/// <summary>
	/// The divisor is always a tenth of the limit. With 50000, a 60000 hit adds 2 to deformation,
	/// so detaching needs summed excess above ten times the divisor.
	/// </summary>
	public void SetMaxWheelHitForce(float maxHitForce){
		MaxHitForce = maxHitForce;
		HitForceDivisor = MaxHitForce/10;
	}
}
