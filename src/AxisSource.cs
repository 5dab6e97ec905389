/*
 * Base for axis inputs built from XML. The constructor reads an optional multiplier, Parse picks
 * the subclass from the element name, and subclasses write _value in Update for Value to return.
 */
using System;
using System.Xml;
using UnityEngine;

public abstract class AxisSource
{
	protected float _value;
	public abstract void Update(bool active = true);
	protected float _multiplier = 1;

	protected AxisSource(XmlElement xmlNode)
	{
		try
		{
			if (xmlNode.HasAttribute ("multiplier"))
			{
				string multiplier = xmlNode.GetAttribute ("multiplier");
				if (!float.TryParse (multiplier, out _multiplier))
				{
					UnityEngine.Debug.LogWarning ("Wrong multiplier value: " + multiplier);
					_multiplier = 1;
				}
			}
		} 
		catch (Exception)
		{
			_multiplier = 1;
		}
	}
			
	public static AxisSource Parse(XmlElement xmlNode)
	{ 
		if (xmlNode.Name == "digital_source")
			return new DigitalAxisSource (xmlNode);
		else if (xmlNode.Name == "analogic_source")
			return new AnalogicAxisSource (xmlNode);
		// Any other element name yields null, which callers must handle.
		return null;
	}
	
	public float Value
	{
		get { return _value; }
	}
}
