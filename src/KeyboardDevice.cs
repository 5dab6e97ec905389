/*
 * Exposes Unity's keyboard state as pins. For each KeyCode name not excluded, there is a held pin,
 * an ".Up" pin and a ".Down" pin, plus the three aggregate "AnyKey" pins. Update polls every key
 * each frame and writes 1 or 0 to these pins.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class KeyboardDevice : InputDevice 
{
    private List<string> exclusion;

    public KeyboardDevice(): base("Keyboard")
    {
        // Names containing any of these words are skipped, which removes mouse buttons, joystick
        // buttons and the "None" code from the keyboard.
        exclusion = new List<string>(){"None", "Mouse", "Joystick"};
        //Create a pin for each KeyCode and ".Up" .Down" suffixed
        foreach (string keyCode in Enum.GetNames(typeof(KeyCode)))
        {            
            if (IsValid(keyCode))
            {
                CreatePin(keyCode);
                CreatePin(keyCode + ".Up");
                CreatePin(keyCode + ".Down");
            }
        }
        CreatePin("AnyKey");
        CreatePin("AnyKey.Up");
        CreatePin("AnyKey.Down");
    }

    private bool IsValid(string keycode)
    {
        bool valid = true;
        // This is a substring test, so "Mouse0" and "JoystickButton0" are both excluded by it.
        exclusion.ForEach(e => valid &= !keycode.Contains(e));
        return valid;
    }
    
    public override void Update()
    {
        //Since Input of "AnyKey.Up" is not supported, we do it manually
        inputPins["AnyKey.Up"].Value = 0;
        // Each frame walks the KeyCode names again and parses each one, so the pin keys used here
        // match the ones made in the constructor.
        foreach (string keyCode in Enum.GetNames(typeof(KeyCode)))
        {
            if (IsValid(keyCode))
            {
                KeyCode parsedKeyCode = (KeyCode) Enum.Parse(typeof(KeyCode), keyCode);

                inputPins[keyCode].Value = Input.GetKey(parsedKeyCode) ? 1 : 0;
                inputPins[keyCode + ".Up"].Value = Input.GetKeyUp(parsedKeyCode) ? 1 : 0;
                inputPins[keyCode + ".Down"].Value = Input.GetKeyDown(parsedKeyCode) ? 1 : 0;
                
                //Any "KeyCode.Up" pin at 1 sets "AnyKey.Up", however many keys are released
                inputPins["AnyKey.Up"].Value = Mathf.Max(inputPins["AnyKey.Up"].Value,
                                                inputPins[keyCode + ".Up"].Value);
            }
        }
        // The held and pressed aggregates come directly from Unity's anyKey and anyKeyDown, so
        // they do not depend on the exclusion list.
        inputPins["AnyKey"].Value = Input.anyKey ? 1 : 0;
        inputPins["AnyKey.Down"].Value = Input.anyKeyDown ? 1 : 0;
    }
}
