/// <summary>
/// A device named "Kinect" that creates no pins and whose Update does nothing.
/// </summary>
public class KinectDevice : InputDevice 
{
    public KinectDevice(): base("Kinect")
    {
    }
    
    public override void Update()
    {
    }
}
