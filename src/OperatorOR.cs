/*
 * Evaluates to true when any child is true, stopping at the first true. With no children it
 * returns false.
 */
using System.Xml;

public class OperatorOR : Operator 
{
    public OperatorOR(XmlElement operationNode) : base(operationNode)
    {
    }

    public override bool Evaluate()
    {
        // This starts at false, so an empty list fails.
        bool result = false;
        foreach (IEvaluable oper in evaluations)
        {
            result = result || oper.Evaluate ();
            if (result) { break; }
        }
        return result;
    }
}
