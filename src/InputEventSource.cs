/*
 * A leaf condition that compares one device pin to a target number. The pin is resolved once, when
 * the element is parsed. Evaluate then reads the pin's current value on each call, so it relies on
 * the device having been updated earlier in the frame.
 */
using System.Xml;
using UnityEngine;

public class InputEventSource : IEvaluable
{
    private InputPin inputPin;
    protected float valueToReach;

    private InputEventSource(XmlElement eventSourceNode)
    {
        // The "input" attribute is a full pin address such as "Mouse.Left", resolved by
        // InputDeviceManager.GetPin.
        string pin = eventSourceNode.GetAttribute( "input" );
        inputPin = InputDeviceManager.GetPin( pin );
        if (inputPin == null)
        {
            Debug.LogWarning("Null input pin. Pin not found: " + pin);
        }
       
        try
        {
            string val = eventSourceNode.GetAttribute( "value" );
            // A missing or non-numeric "value" attribute makes TryParse fail, so the target falls
            // back to 1, the value that button pins report while active.
            if (!float.TryParse(val, out valueToReach))
            {
                Debug.LogWarning("Wrong value to reach: " + val);
                valueToReach = 1;
            }
        }
        catch
        {
            valueToReach = 1;
        }
    }

    public static InputEventSource Parse(XmlElement eventSourceNode)
    {
        InputEventSource inputEventSource = null;
        // Any element not named "event_source", including null, gives null, which lets
        // IEvaluableParser try something else.
        if (eventSourceNode != null && eventSourceNode.Name == "event_source")
        {
            inputEventSource = new InputEventSource (eventSourceNode);
        }

        return inputEventSource;
    }

    public bool Evaluate()
    {
        // Mathf.Approximately allows for float rounding. An unresolved pin never matches, so the
        // condition stays false.
        return inputPin != null && Mathf.Approximately(inputPin.Value, valueToReach);
    }
}
