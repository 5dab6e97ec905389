/*
 * The central input facade. Load rebuilds the named events and virtual axes from an "inputconfig"
 * XML document. Update must run once per frame: it refreshes device pins first, then evaluates
 * events, then updates axes, since both of those read pin values. Queries for unknown names return
 * false or 0. Load creates new event and axis objects, so listeners should be added after Load,
 * because handlers bound to the old objects are not carried over.
 */
using UnityEngine;
using System;
using System.Xml;
using System.Collections.Generic;

public static class InputManager
{
    private static Dictionary<string, InputEvent> inputEvents = new Dictionary<string, InputEvent>();
    private static Dictionary<string, VirtualAxis> virtualAxes = new Dictionary<string, VirtualAxis>();

    public static void Load( XmlDocument xmlDoc)
    {
        inputEvents.Clear ();
        #region Event parsing
        // Every child element of "events" is treated as an event, whatever its tag name.
        XmlNodeList eventNodes = xmlDoc.SelectNodes( "/inputconfig/events/*" );
        foreach (XmlElement eventNode in eventNodes)
        {
            string iEventName = eventNode.GetAttribute("name");
            // A duplicate name overwrites the earlier entry, so the last definition wins; an event
            // whose condition fails to parse is left out.
            IEvaluable condition = IEvaluableParser.Parse( eventNode );
            if (condition != null)
            {
                inputEvents[iEventName] = new InputEvent (iEventName, condition );
            }
        }
        #endregion

        virtualAxes.Clear ();
        #region Axis parsing 
        XmlNodeList axisNodes = xmlDoc.SelectNodes( "/inputconfig/axes/*" );
        foreach (XmlElement axisNode in axisNodes)
        {
            string iAxisName = axisNode.GetAttribute("name");
            // VirtualAxis.Parse never returns null here, and a repeated axis name replaces the
            // earlier axis.
            virtualAxes[iAxisName] = VirtualAxis.Parse( axisNode );
        }
        #endregion
    }

    public static void Update()
    {
        // Devices must be refreshed before events and axes, or conditions would compare against
        // the previous frame's pin values.
        InputDeviceManager.Update ();
        foreach (var inputEvent in inputEvents.Values)
        {
            inputEvent.Evaluate ();
        }
        foreach(var virtualAxis in virtualAxes.Values)
        {
            virtualAxis.Update();
        }
    }

    #region Event API
    public static bool CheckEvent (string name)
    {
        if (inputEvents.ContainsKey (name)) 
        {
            // This is the result from the most recent Update, not a fresh evaluation.
            return inputEvents[name].Value;
        }
        return false;
    }

    public static void AddEventListener (string name, Action handler)
    {
        if (inputEvents.ContainsKey (name)) 
        {
            // The handler runs on every Update in which the event's condition holds, so a held
            // condition fires it each frame.
            inputEvents[name].OnTrigger += handler;
        }
        else
        {
            Debug.LogWarning ("Trying to Bind to an unexisting event \"" + name + "\"");
        }
    }
    public static void RemoveEventListener (string name, Action handler)
    {
        if (inputEvents.ContainsKey (name)) 
        {
            inputEvents[name].OnTrigger -= handler;
        }
        else
        {
            Debug.LogWarning ("Trying to Unbind to an unexisting event \"" + name + "\"");
        }
    }
    #endregion

    #region Axis API
    public static float GetAxis (string name)
    {
        if (virtualAxes.ContainsKey (name)) 
        {
            // Value is the smoothed value that moves at the axis's sensitivity and gravity rates,
            // while GetAxisRaw returns the unsmoothed source value.
            return virtualAxes [name].Value;
        }
        return 0;
    }
    
    public static float GetAxisRaw (string name)
    {
        if (virtualAxes.ContainsKey (name)) 
        {
            return virtualAxes [name].RawValue;
        }
        return 0;
    }

    public static void AddAxisListener (string name, Action<float> handler)
    {
        if (virtualAxes.ContainsKey (name)) 
        {
            virtualAxes[name].OnUpdate += handler;
        }
        else
        {
            Debug.LogWarning ("Trying to Bind to an unexisting axis \"" + name + "\"");
        }
    }
    public static void RemoveAxisListener (string name, Action<float> handler)
    {
        if (virtualAxes.ContainsKey (name)) 
        {
            virtualAxes[name].OnUpdate -= handler;
        }
        else
        {
            Debug.LogWarning ("Trying to Unbind to an unexisting axis \"" + name + "\"");
        }
    }
    #endregion
}
