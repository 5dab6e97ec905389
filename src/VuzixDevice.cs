/// <summary>
/// A device named "Vuzix" that creates no pins and whose Update does nothing.
/// </summary>
public class VuzixDevice : InputDevice 
{
    public VuzixDevice(): base("Vuzix")
    {
    }
    
    public override void Update()
    {
    }
}
