/*
 * A smoothed input axis built from XML. Its sources come from every child element that
 * AxisSource.Parse accepts, and an optional "condition" child can inhibit it. The "sensitivity",
 * "gravity" and "snap" attributes control how it moves. Each Update refreshes all sources, takes
 * the one with the largest absolute value as the raw value (or 0 while inhibited), then moves the
 * smoothed value toward it. It uses sensitivity units per second, or gravity when the raw value is
 * 0, and then notifies OnUpdate listeners.
 */
using UnityEngine;
using System;
using System.Xml;
using System.Collections.Generic;

public class VirtualAxis 
{
    private IEvaluable condition;
    private List<AxisSource> axisSources = new List<AxisSource> ();
    private string name;
    private float value;
    private float rawValue;
    /// <summary>
    /// With the infinite default, one rate step always covers the gap, so the value jumps straight
    /// to the raw value.
    /// </summary>
    private float sensitivity = Mathf.Infinity;
    private float gravity = Mathf.Infinity;
    private bool snap;

    public event Action<float> OnUpdate;
       
    private VirtualAxis (XmlElement xmlNode)
    {
        name = xmlNode.GetAttribute("name");
        Debug.Log("Virtual Axis: " + name);
        XmlElement conditionNode = (XmlElement)xmlNode.SelectSingleNode( "condition" );
        if (conditionNode != null)
        {
            condition = IEvaluableParser.Parse(conditionNode);
        }

        // Every child element, including "condition", is passed to AxisSource.Parse, and only
        // non-null results are kept.
        XmlNodeList axisSourceNodes = xmlNode.SelectNodes( "*" );
        foreach ( XmlElement axisSourceNode in axisSourceNodes )
        {
            AxisSource axisSource = AxisSource.Parse( axisSourceNode );
            if (axisSource != null)
            {
                axisSources.Add (axisSource);
            }
        }

        if (xmlNode.HasAttribute ("sensitivity"))
        {
            string sens = xmlNode.GetAttribute ("sensitivity");
            if ( ! float.TryParse (sens, out sensitivity)) 
            {
                Debug.LogWarning ("Wrong sensitivity value: " + sens);
                sensitivity = Mathf.Infinity;
            }      
        }
        // Gravity is read after sensitivity, so its fallback copies the final sensitivity,
        // including any default.
        if (xmlNode.HasAttribute ("gravity"))
        {
            string grav = xmlNode.GetAttribute ("gravity");
            if ( ! float.TryParse (grav, out gravity)) 
            {
                Debug.LogWarning ("Wrong gravity value: " + grav);
                gravity = sensitivity;
            } 
        }
        else
        {
            gravity = sensitivity;
        }
        if (xmlNode.HasAttribute ("snap"))
        {
            string sn = xmlNode.GetAttribute ("snap");
            // When parsing fails, bool.TryParse leaves snap false.
            if ( ! bool.TryParse (sn, out snap)) 
            {
                Debug.LogWarning ("Wrong snap value: " + sn);
            }  
        }
    }

    public static VirtualAxis Parse (XmlElement xmlNode)
    {
        return new VirtualAxis (xmlNode);
    }

    public void AddAxisSource (AxisSource axisSource)
    {
        axisSources.Add (axisSource);
    }

    public void Update ()
    {
        // With no sources, both values stay as they are and OnUpdate is not raised.
        if (axisSources.Count == 0) 
        {
            return;
        }

        bool activate = true;
        //First Check the inhibition condition
        if (condition != null)
        {
            activate = condition.Evaluate();
        }

        //Update all sources
        foreach(AxisSource source in axisSources)
        {
            // Sources are updated even while the axis is inhibited, and each receives the
            // activation flag.
            source.Update(activate);
        }

        //Get the first one with maximum value
        AxisSource nextValid = axisSources[0];
        foreach(AxisSource source in axisSources)
        {
            // The strict comparison keeps the earlier source on a tie. Values 0.5, -0.8 and 0.8
            // select -0.8.
            nextValid = Mathf.Abs(source.Value) > Mathf.Abs(nextValid.Value) ? source : nextValid;
        }

        //Update the axis
        rawValue = activate ? nextValid.Value : 0;
        
        //Snap if needed
        if (snap && ! Mathf.Approximately (rawValue, 0.0f) && Mathf.Sign (rawValue) != Mathf.Sign (value))
        {
            value = 0;    
        }
        if (value != rawValue)
        {
            float maxRate = rawValue == 0 ? gravity : sensitivity;
            // With a sensitivity of 3 and a deltaTime of 0.02, each step is 0.06, so 0 moves to
            // 0.06 toward a raw value of 1. A remaining gap under 0.06 lands exactly on the raw
            // value.
            if (Mathf.Abs (rawValue - value) >= maxRate * Time.deltaTime)
            {
                value += maxRate * Mathf.Sign (rawValue-value) * Time.deltaTime;
            }
            else
            {
                value = rawValue;
            }
        }
        
        //Send event if existing
        if (OnUpdate != null)
        {
            // Listeners receive the smoothed value on every Update, even when it has not changed.
            OnUpdate(value);
        }
    }

    public string Name
    {
        get
        {
            return name;
        }
    }
    public float Value
    {
        get
        {
            return value;
        }
    }
    public float RawValue
    {
        get
        {
            return rawValue;
        }
    }
}
