/*
 * Builds a "seq" operator using the child parsing shared by Operator.
 */
using System.Xml;

public partial class OperatorSEQ : Operator 
{
    public OperatorSEQ(XmlElement operationNode) : base(operationNode)
    {
    }
}
