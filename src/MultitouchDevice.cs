/*
 * Reports pointer motion only while mouse button 0 or 1 is held. On the press frame it just
 * records the position, so earlier movement does not show up as a jump. When no button is held,
 * both deltas reset to zero.
 */
using UnityEngine;

public class MultitouchDevice : InputDevice 
{
    Vector2 delta = new Vector2();
    Vector2 lastMousePos = new Vector2();

    public MultitouchDevice(): base("Multitouch")
    {
        CreatePin("Delta.X");
        CreatePin("Delta.Y");
    }

    public override void Update()
    {
        if (Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1))
        {
            // The delta is left unchanged on this frame, normally at zero from the previous frame
            // with no button held.
            lastMousePos = Input.mousePosition;
        }
        else if (Input.GetMouseButton(0) || Input.GetMouseButton(1))
        {
            delta = (Vector2) Input.mousePosition - lastMousePos;
            lastMousePos = Input.mousePosition;
        }
        else
        {
            delta = new Vector2();
        }
        inputPins["Delta.X"].Value = delta.x;
        inputPins["Delta.Y"].Value = delta.y;
    }
}
