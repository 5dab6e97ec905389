/// <summary>
/// A condition checked on demand: an input event source or an operator over other conditions.
/// </summary>
public interface IEvaluable
{
    bool Evaluate();
}
