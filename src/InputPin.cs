/// <summary>
/// A single named float slot owned by one device. The device's Update or a UI script writes the
/// value, and event sources read it. Button-like pins hold 1 or 0, while motion pins hold unbounded
/// deltas.
/// </summary>
public class InputPin
{
    private string command;
    private InputDevice device;
    private float value;

    public InputPin (InputDevice device, string deviceCommand)
    {
        command = deviceCommand;
        this.device = device;
    }

    public string Command
    {
        get
        {
            return command;
        }
    }
    public InputDevice Device
    {
        get
        {
            return device;
        }
    }
    public float Value
    {
        get
        {
            return value;
        }
        set
        {
            this.value = value;
        }
    }
}
