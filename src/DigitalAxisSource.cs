/*
 * Builds an axis from up to two input pins, one pushing the value positive and one negative. It
 * warns when a named pin is not found and logs an error when neither pin resolves.
 */
using UnityEngine;
using System.Xml;

public class DigitalAxisSource: AxisSource
{		
	InputPin _positiveInputPin;
	InputPin _negativeInputPin;
		
	public DigitalAxisSource(XmlElement xmlNode):base(xmlNode)
	{
		if (xmlNode.HasAttribute("positive")) 
		{	
			string positiveInput = xmlNode.GetAttribute("positive");
			_positiveInputPin = InputDeviceManager.GetPin(positiveInput);
			if (_positiveInputPin == null)
				UnityEngine.Debug.LogWarning("Null input pin. Pin not found: " + positiveInput);
		}
			
		if (xmlNode.HasAttribute("negative")) 
		{
			string negativeInput = xmlNode.GetAttribute("negative");
			_negativeInputPin = InputDeviceManager.GetPin(negativeInput);
			if (_negativeInputPin == null)
				UnityEngine.Debug.LogWarning("Null input pin. Pin not found: " + negativeInput);
		}
			
		if (_positiveInputPin == null && _negativeInputPin == null)
			UnityEngine.Debug.LogError("There is no positive or negative input defined for a Digital Axis Source.");
	}
	
	public override void Update(bool active = true)
	{
		float pos = _positiveInputPin != null ? _positiveInputPin.Value: 0;
		float neg = _negativeInputPin != null ? _negativeInputPin.Value: 0;
		
		// A missing pin counts as 0. With multiplier 1, positive 1 and negative 1 give 0, positive
		// 1 alone gives 1, and inactive always gives 0.
		_value = active ? (pos - neg) * _multiplier : 0;
	}
}
