/// <summary>
/// A value moving towards a target.
/// </summary>
[System.Serializable]
public class Inertia
{
	public float value;

	public float target;
}
