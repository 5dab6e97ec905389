/*
 * Turns an XML element into an evaluable condition. It first looks for an "operator" child and
 * then falls back to an "event_source" child. If neither gives a result, it logs the element's
 * inner XML and returns null.
 */
using UnityEngine;
using System.Xml;

public static class IEvaluableParser 
{
    public static IEvaluable Parse (XmlElement xmlNode)
    {
        IEvaluable evaluation = null;
        if (xmlNode != null)
        {
            evaluation = Operator.Parse((XmlElement) xmlNode.SelectSingleNode ("operator"));
        }
        if (evaluation == null)
        {
            evaluation = InputEventSource.Parse((XmlElement) xmlNode.SelectSingleNode("event_source"));
        }
        if (evaluation == null)
        {
            Debug.LogError ("Error parsing an IEvaluable XmlElement: " + xmlNode.InnerXml);
        }
        return evaluation;
    }
}
