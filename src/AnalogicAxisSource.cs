/*
 * Reads one analog input pin named in an XML element and turns its reading into an axis value,
 * scaled by the base multiplier and set to zero inside a dead zone.
 */
using UnityEngine;
using System.Xml;

public class AnalogicAxisSource: AxisSource
{	
	private InputPin _inputPin;
	private float _dead;
	
	
	public AnalogicAxisSource(XmlElement xmlNode):base(xmlNode)
	{	
		if (xmlNode.HasAttribute("input")) 
		{
			string input = xmlNode.GetAttribute("input");
			_inputPin = InputDeviceManager.GetPin(input);
			if (_inputPin == null)
				UnityEngine.Debug.LogWarning("Input Pin not found: " + input);
		}
		else 
			UnityEngine.Debug.LogError("There is no input defined for an Analogic Axis Source");
		
		if (xmlNode.HasAttribute("dead")) 
		{
			string dead = xmlNode.GetAttribute("dead");
			if (!float.TryParse(dead, out _dead))
				Debug.LogWarning ("Wrong dead value: "+dead);
		}
	}
	
	public override void Update(bool active = true)
	{ 
		if (_inputPin != null) 
		{
			_value = active ? _inputPin.Value * _multiplier : 0; 
			// The dead zone is tested after scaling: with multiplier 2 and dead 0.1, a pin reading
			// of 0.04 becomes 0.08, which is then set to 0.
			_value = Mathf.Abs (_value) <= _dead ? 0 : _value;
		}
	}	
}
