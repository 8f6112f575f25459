/*
 * Moves visual suspension parts each frame to follow the local positions of the four wheel
 * transforms. Each axle sits at the midpoint of its wheel pair and rolls by their height
 * difference. The Cardan parts pitch according to axle height, and springs stretch or shrink as
 * wheels move from their rest height. Init must run first, since ShopLevel calls it after
 * spawning; until then Update does nothing. Any unassigned part is skipped.
 */
using UnityEngine;

public class SuspensionVisual : MonoBehaviour {

	public Transform AxleFront;
	public Transform AxleBack;

	public Transform CardanBack;
	public Transform CardanFront;
	
	public Transform SpringBackLeft;
	public Transform SpringBackRight;
	public Transform SpringFrontLeft;
	public Transform SpringFrontRight;
	
	public Transform BL;
	public Transform BR;
	public Transform FR;
	public Transform FL;
	
	float startSpringScaleY;
	float startWheelPos;
	
	Vector3 CarStartPos;
	
	bool inited;

	public void Init() {
		
		// Rest height and rest spring scale come only from the back-right wheel and spring, and
		// all four springs share them.
		startWheelPos = BR.localPosition.y;
		startSpringScaleY = SpringBackRight.localScale.y;
		CarStartPos = GameObject.Find ("CarStartPos").transform.position;
		
		inited = true;
	}

	// Update is called once per frame
	void Update () {
	
		if(inited) {
			
			if(AxleFront) {

				float fR = FR.localPosition.y;
				float fL = FL.localPosition.y;
				
				AxleFront.localPosition = (FR.localPosition + FL.localPosition) / 2;
				// The angle uses a fixed run of -1.6. Equal wheel heights give 180 degrees; fL 0.1
				// above fR gives about 176.4.
				float ang = Mathf.Atan2((fL - fR), -1.6f) * Mathf.Rad2Deg;
				AxleFront.localRotation = Quaternion.Euler(new Vector3(0, 0, ang));
				
			}

			if(AxleBack) {
				
				float bR = BR.localPosition.y;
				float bL = BL.localPosition.y;

				AxleBack.localPosition = (BR.localPosition + BL.localPosition) / 2;
				// This is the rear mirror of the front: the difference is taken the other way and
				// the roll is negated.
				float ang = Mathf.Atan2((bR - bL), -1.6f) * Mathf.Rad2Deg;
				AxleBack.localRotation = Quaternion.Euler(new Vector3(0, 0, -ang));

			}
			
			
			if(CardanFront) {
				
				// This reads AxleFront, so AxleFront must be assigned. An axle height of 0.5 gives
				// 0 degrees of pitch.
				float ang = Mathf.Atan2(AxleFront.localPosition.y - 0.5f, 1.1f ) * Mathf.Rad2Deg;
				
				CardanFront.localPosition = (FR.localPosition + FL.localPosition) / 2;
				CardanFront.localRotation = Quaternion.Euler(new Vector3(-ang, 0, 0));
			}

			if (CardanBack) {
				
				// This uses a negative run and negates the result. An axle height of 0.5 gives
				// -180 degrees.
				float ang = -Mathf.Atan2(AxleBack.localPosition.y - 0.5f, -1.1f ) * Mathf.Rad2Deg;
				
				CardanBack.localPosition = (BR.localPosition + BL.localPosition) / 2;
				CardanBack.localRotation = Quaternion.Euler(new Vector3(ang, 0, 0));
				
			}			
			
			
			if(SpringBackLeft) {
				// A wheel 0.1 below rest lengthens the spring's Y scale by 0.16; a raised wheel
				// shortens it.
				SpringBackLeft.localScale = new Vector3(1, startSpringScaleY + (startWheelPos - BL.localPosition.y) * 1.6f, 1);
			}
			
			if(SpringBackRight) {
				SpringBackRight.localScale = new Vector3(1, startSpringScaleY + (startWheelPos - BR.localPosition.y) * 1.6f, 1);
			}
			
			if(SpringFrontLeft) {
				SpringFrontLeft.localScale = new Vector3(1, startSpringScaleY + (startWheelPos - FL.localPosition.y) * 1.6f, 1);
			}

			
			if(SpringFrontRight) {
				SpringFrontRight.localScale = new Vector3(1, startSpringScaleY + (startWheelPos - FR.localPosition.y) * 1.6f, 1);
			}
			
		}
	  
	}
}
