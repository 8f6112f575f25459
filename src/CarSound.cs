using UnityEngine;

/// <summary>
/// Engine rpm from speed, fuel use in a race, and the engine, turbo and skid sounds.
/// </summary>
public class CarSound : MonoBehaviour {
	
	public float Fuel;
	public float MaxFuel;
	// Units per second at full throttle.
	public float fuelConsumption = 1;
	
	public float engineRPM;
	public float engineMaxRPM;
	public float engineGearUpSpeed;
	public float transmissionRatio = 1;
	public bool EngineStopped;
	
	public float engineExtraMinVolume;
	public float engineExtraMaxVolume;
	public float engineAudioIdleVolume = 0.4f;
	
	public EffectManager.EmitMode SkidAudiomode;
	public float SkidWaterPosition;
	
	public AudioSource engineAudio;
	public AudioSource engineExtraAudio;
	public AudioSource skidAudio;
	
	WayLevel level;
	CarControl cc;
	
	public void Init(){
		level = (WayLevel) GameObject.Find("_Level").GetComponent(typeof(WayLevel));
		Fuel = MaxFuel;
	}
	
	void Start () {
		cc = (CarControl) GetComponent(typeof(CarControl));
	}
	
	void Update () {
		// Automatic gearbox: the rpm climbs through each engineGearUpSpeed of speed and drops at
		// every shift.
		float speed = rigidbody.velocity.magnitude;
		engineRPM = EngineStopped ? 0 : Mathf.Min((speed % engineGearUpSpeed) / engineGearUpSpeed * engineMaxRPM * transmissionRatio, engineMaxRPM);
		
		float throttle = Mathf.Abs(cc.motorInput);
		if (level){
			Fuel -= throttle * fuelConsumption * Time.deltaTime;
			// SendInput cuts the pedals at 0.1, so Fuel never gets to 0.
			if (Fuel <= 0.1f && !EngineStopped){
				level.StopEngine("nofuel");
			}
		}
		
		if (engineAudio){
			engineAudio.pitch = 0.5f + engineRPM / engineMaxRPM;
		}
		SetVolume(engineAudio, engineAudioIdleVolume);
		SetVolume(engineExtraAudio, EngineStopped ? 0 : Mathf.Lerp(engineExtraMinVolume, engineExtraMaxVolume, throttle));
		
		float slip = Mathf.Max(Mathf.Max(Mathf.Abs(cc.WheelFL.getForwardSlipRatio()), Mathf.Abs(cc.WheelFR.getForwardSlipRatio())), Mathf.Max(Mathf.Abs(cc.WheelRL.getForwardSlipRatio()), Mathf.Abs(cc.WheelRR.getForwardSlipRatio())));
		if (SkidAudiomode == EffectManager.EmitMode.water && cc.WheelRL.transform.position.y >= SkidWaterPosition){
			slip = 0;
		}
		SetVolume(skidAudio, Mathf.Clamp01(slip));
	}
	
	// A sound plays while it can be heard and stops when silent.
	void SetVolume(AudioSource a, float volume){
		if (!a) return;
		a.volume = volume;
		if (volume > 0 && !a.isPlaying) a.Play();
		if (volume <= 0 && a.isPlaying) a.Stop();
	}
}
