/// <summary>
/// A device named "Mobile" that creates no pins and whose Update does nothing.
/// </summary>
public class MobileDevice : InputDevice 
{
    public MobileDevice(): base("Mobile")
    {
    }
    
    public override void Update()
    {
    }
}
