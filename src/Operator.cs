/*
 * Base for composite conditions. The constructor collects the "event_source" children first and
 * the "operator" children second, building child operators recursively. Because of this, all event
 * sources are evaluated before any child operator, whatever order the XML uses. Parse chooses the
 * subclass from the "type" attribute and returns null for an unknown type or for any element not
 * named "operator".
 */
using System.Xml;
using System.Collections.Generic;
using UnityEngine;

public abstract class Operator : IEvaluable 
{
    protected List<IEvaluable> evaluations = new List<IEvaluable>();

    protected Operator (XmlElement operationNode)
    {
        XmlNodeList eventSourceList = operationNode.SelectNodes( "event_source" );
        foreach ( XmlElement eventSourceNode in eventSourceList )
        {
            // These nodes are already named "event_source", so InputEventSource.Parse returns a
            // non-null source for each one.
            evaluations.Add (InputEventSource.Parse (eventSourceNode));
        }

        XmlNodeList operatorNodeList = operationNode.SelectNodes( "operator" );
        foreach ( XmlElement operationChildNode in operatorNodeList )
        {
            // A child operator that fails to parse is left out, as Parse has warned of it.
            Operator child = Parse (operationChildNode);
            if (child != null)
            {
                evaluations.Add (child);
            }
        }
    }

    public static Operator Parse(XmlElement operationNode)
    {
        Operator oper = null;
        if (operationNode != null && operationNode.Name == "operator")
        {
            string type = operationNode.GetAttribute ("type");
            switch (type)
            {
            case "seq":
                oper = new OperatorSEQ(operationNode);
                break;
            case "or":
                oper = new OperatorOR(operationNode);
                break;
            case "and":
                oper = new OperatorAND(operationNode);
                break;
            default:
                Debug.LogWarning ("Operator not defined: " + type);
                break;
            }
        }
        return oper;
    }

    public abstract bool Evaluate();
}
