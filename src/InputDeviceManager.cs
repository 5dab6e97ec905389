/*
 * Keeps one registry of input devices, filled by the static constructor before any member is first
 * used. It resolves addresses of the form "Device.command" to pins and refreshes every device once
 * per Update call. Only the four devices listed here are registered, so other device names resolve
 * to null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class InputDeviceManager 
{
    static private Dictionary<string,InputDevice> inputDevices;
    
    static InputDeviceManager()
	{
		inputDevices = new Dictionary<string, InputDevice>();
        LoadDevice (new MouseDevice());
        LoadDevice (new KeyboardDevice());
        LoadDevice (new ScreenJoystickDevice(1));
        // The two screen joysticks are kept apart by their names, "ScreenJoystick1" and
        // "ScreenJoystick2".
        LoadDevice (new ScreenJoystickDevice(2));
	}
	
	static void LoadDevice(InputDevice device)
	{
		// A device whose name is already registered replaces the earlier one.
		inputDevices [device.Name] = device;
	}

    static public InputDevice GetDevice(string name)
    {
        if (inputDevices.ContainsKey (name))
        {
            return inputDevices [name];
        }
        return null;
    }

    static public InputPin GetPin(string command)
    {
        // The command is split at the first dot only, so "Keyboard.Space.Down" gives the device
        // "Keyboard" and the pin "Space.Down".
        string[] deviceCommand = command.Split (".".ToCharArray (), 2);
        // A command with no dot names no pin.
        if (deviceCommand.Length == 2 && inputDevices.ContainsKey (deviceCommand[0]))
        {
            return inputDevices [deviceCommand [0]].GetDevicePin(deviceCommand[1]);
        }
        return null;
    }

    static public void Update()
    {
        foreach (var dev in inputDevices.Values)
        {
            dev.Update ();
        }
    }
}
