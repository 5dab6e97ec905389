public partial class OperatorSEQ
{
    private int awaited = 0;

    /// <summary>
    /// The children must turn true one after another, one step per call; true when the last one
    /// does, and then the sequence starts over. An empty list is true.
    /// </summary>
    public override bool Evaluate()
    {
        if (evaluations.Count == 0) { return true; }

        if (evaluations[awaited].Evaluate())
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
