/*
 * A named input event wraps one condition. Each Evaluate call stores the condition's result and
 * raises OnTrigger on every evaluation where that result is true, not only when it turns true.
 */
using UnityEngine;
using System;

public class InputEvent 
{
    private IEvaluable evaluation;
    private string name;
    private bool value;

    public InputEvent (string name, IEvaluable evaluation)
    {
        Debug.Log("Input Event: " + name);
        this.name = name;
        this.evaluation = evaluation;
    }

    public void Evaluate ()
    {
        // Value keeps this result until the next Evaluate, so readers see the outcome of the last
        // frame.
        value = evaluation.Evaluate ();
        if (value && OnTrigger != null)
        {
            OnTrigger();
        }
    }

    public string Name
    {
        get
        {
            return name;
        }
    }
    public bool Value
    {
        get
        {
            return value;
        }
    }
    
    public event Action OnTrigger;
}
