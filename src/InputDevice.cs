/*
 * Base for input devices. Each device owns named pins that hold float values; it creates them once
 * and rewrites their values in its Update override.
 */
using System.Collections.Generic;

public abstract class InputDevice
{
    protected string name;
    protected Dictionary<string, InputPin> inputPins = new Dictionary<string, InputPin>();

    public InputDevice(string name)
    {
        this.name = name;
    }

    public string Name
    {
        get
        {
            return name;
        }
    }

    /// <summary>
    /// An unknown command returns null rather than throwing, and callers such as
    /// InputDeviceManager.GetPin pass that null on.
    /// </summary>
    public InputPin GetDevicePin (string deviceCommand)
    {
        if (inputPins.ContainsKey (deviceCommand))
        {
            return inputPins[deviceCommand];
        }
        return null;
    }

    protected void CreatePin (string deviceCommand)
    {
        // Writing through the indexer means a repeated command replaces the earlier pin instead of
        // throwing.
        inputPins[deviceCommand] = new InputPin (this, deviceCommand);
    }

    public abstract void Update ();
}
