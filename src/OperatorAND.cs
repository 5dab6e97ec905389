/*
 * Evaluates to true only when every child is true, stopping at the first false. With no children
 * it returns true.
 */
using System.Xml;

public class OperatorAND : Operator 
{
    public OperatorAND(XmlElement operationNode) : base(operationNode)
    {
    }

    public override bool Evaluate()
    {
        // This starts at true, so an empty list passes.
        bool result = true;
        foreach (IEvaluable oper in evaluations)
        {
            result = result && oper.Evaluate ();
            if (! result) { break; }
        }
        return result;
    }
}
