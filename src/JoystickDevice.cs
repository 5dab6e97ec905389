/// <summary>
/// A device named "Joystick" that creates no pins and whose Update does nothing.
/// </summary>
public class JoystickDevice : InputDevice 
{
    public JoystickDevice(): base("Joystick")
    {
    }
    
    public override void Update()
    {
    }
}
