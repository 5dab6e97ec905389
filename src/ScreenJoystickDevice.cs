/*
 * An on-screen joystick device with X, Y and Pressed pins. Its Update writes nothing, because
 * ScreenJoystickUI sets these pin values directly.
 */
using UnityEngine;

public class ScreenJoystickDevice : InputDevice 
{
    public ScreenJoystickDevice (int number) : base("ScreenJoystick" + number)
    {
        CreatePin("X");
        CreatePin("Y");
        CreatePin("Pressed");
    }

    public override void Update()
    {

    }
}
