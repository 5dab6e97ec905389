/// <summary>
/// Groups three Inertia values, one for each of the axes x, y and z.
/// </summary>
[System.Serializable]
public class Inertia3D
{
	public Inertia x = new Inertia();

	public Inertia y = new Inertia();

	public Inertia z = new Inertia();
}
