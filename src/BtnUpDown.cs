/*
 * Scrolls a panel vertically while the button is held: OnPress sets pressed, and Update moves the
 * panel each frame in the sign of direction, within world Y limits.
 */
using UnityEngine;

public class BtnUpDown : MonoBehaviour
{

    public GameObject panel;
    public float direction;
    bool pressed;

    void Start()
    {

    }

    public void Update()
    {
        if (pressed)
        {
            if (direction > 0)
            {
                // The limits are checked before each step, so the panel can pass 4.8 or -0.07 by
                // up to one step.
                if (panel.transform.position.y < 4.8f)
                {
                    // Each step is 0.005*direction*deltaTime*Screen.height along local up; e.g.
                    // direction 1 on a 1000 px screen with a 0.02 s frame moves 0.1 units.
                    panel.transform.Translate(0.005f * Vector3.up * direction * (Time.deltaTime * Screen.height));
                }
            }
            else
            {
                if (panel.transform.position.y > -0.07f)
                {
                    panel.transform.Translate(0.005f * Vector3.up * direction * (Time.deltaTime * Screen.height));
                }
            }
        }
    }

    public void OnPress(bool isPressed)
    {
        pressed = isPressed;
    }

}
