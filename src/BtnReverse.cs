/*
 * Copies the NGUI press state into the public pressed field, which stays true while the button is
 * held.
 */
using UnityEngine;

public class BtnReverse : MonoBehaviour
{
    public bool pressed;

    void Start()
    {
    }

    void Update()
    {

    }

    public void OnPress(bool isPressed)
    {
        pressed = isPressed;
    }

}
