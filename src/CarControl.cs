using UnityEngine;

/// <summary>
/// Passes the car's inputs to its four wheels; in a race, after Init, the inputs come from
/// WayLevel.SendInput.
/// </summary>
public class CarControl : MonoBehaviour {
	
	public CarWheel WheelFL;
	public CarWheel WheelFR;
	public CarWheel WheelRL;
	public CarWheel WheelRR;
	
	public float motorMax;
	public float motorPerformancePeak;
	public float UpgradeWheelK = 1;
	public float steerMax = 30;
	
	public CarFrictionCurve ForwardWheelFriction = new CarFrictionCurve();
	
	public bool readUserInput;
	public float brakeInput;
	public float motorInput;
	public float steerInput;
	public int gearInput;
	public bool reverseRequiresStop = true;
	
	WayLevel level;
	bool brakeRelease;
	
	public void Init(){
		level = (WayLevel) GameObject.Find("_Level").GetComponent(typeof(WayLevel));
		readUserInput = true;
	}
	
	void FixedUpdate () {
		if (readUserInput && level){
			// SendInput keeps no release state of its own, so it is handed back each step.
			brakeRelease = level.SendInput(this, reverseRequiresStop, brakeRelease);
		}
		
		DriveWheel(WheelFL, true);
		DriveWheel(WheelFR, true);
		DriveWheel(WheelRL, false);
		DriveWheel(WheelRR, false);
	}
	
	void DriveWheel(CarWheel wheel, bool front){
		wheel.motorInput = motorInput * gearInput * motorMax;
		wheel.brakeInput = brakeInput;
		wheel.performancePeak = motorPerformancePeak;
		// Only grip is shared: each wheel keeps its own drift, which damage lowers.
		wheel.ForwardWheelFriction.grip = ForwardWheelFriction.grip;
		if (front){
			wheel.getWheelCollider().steerAngle = steerInput * steerMax;
		}
	}
}
