public partial class OperatorSEQ
{
    private int awaited = 0;
    private bool[] before;

    /// <summary>
    /// The children must turn true one after another, one step per call: a child counts when it
    /// turns true at its turn. True when the last one does, and then the sequence starts over. An
    /// empty list is true.
    /// </summary>
    public override bool Evaluate()
    {
        if (evaluations.Count == 0) { return true; }
        if (before == null) { before = new bool[evaluations.Count]; }

        bool turned = false;
        for (int i = 0; i < evaluations.Count; i++)
        {
            bool now = evaluations[i].Evaluate();
            if (i == awaited) { turned = now && ! before[i]; }
            before[i] = now;
        }

        if (turned)
        {
            awaited++;
            if (awaited == evaluations.Count)
            {
                awaited = 0;
                return true;
            }
        }
        return false;
    }
}
