/*
 * Exposes the mouse as pins: held, ".Down" and ".Up" states for the left, right and middle
 * buttons, per-frame cursor motion, and the raw scroll wheel. Button indices 0, 1 and 2 map to
 * left, right and middle. Each value is rewritten on every Update call.
 */
using UnityEngine;

public class MouseDevice : InputDevice 
{
    Vector2 delta = new Vector2();
    /// <summary>
    /// Holds the cursor position from the previous Update. It starts at zero, so the first delta
    /// equals the full cursor position.
    /// </summary>
    Vector2 lastMousePos = new Vector2();

    public MouseDevice(): base("Mouse")
    {
        CreatePin("Left");
        CreatePin("Right");
        CreatePin("Middle");
        CreatePin("Left.Down");
        CreatePin("Right.Down");
        CreatePin("Middle.Down");
        CreatePin("Left.Up");
        CreatePin("Right.Up");
        CreatePin("Middle.Up");
        CreatePin("Delta.X");
        CreatePin("Delta.Y");
        CreatePin("ScrollWheel");
    }

    public override void Update()
    {
        //Button state
        inputPins["Left"].Value = Input.GetMouseButton(0) ? 1 : 0;
        inputPins["Right"].Value = Input.GetMouseButton(1) ? 1 : 0;
        inputPins["Middle"].Value = Input.GetMouseButton(2) ? 1 : 0;
        
        //Button Down
        inputPins["Left.Down"].Value = Input.GetMouseButtonDown(0) ? 1 : 0;
        inputPins["Right.Down"].Value = Input.GetMouseButtonDown(1) ? 1 : 0;
        inputPins["Middle.Down"].Value = Input.GetMouseButtonDown(2) ? 1 : 0;
        
        //Button Up
        inputPins["Left.Up"].Value = Input.GetMouseButtonUp(0) ? 1 : 0;
        inputPins["Right.Up"].Value = Input.GetMouseButtonUp(1) ? 1 : 0;
        inputPins["Middle.Up"].Value = Input.GetMouseButtonUp(2) ? 1 : 0;

        //Motion state
        delta = (Vector2) Input.mousePosition - lastMousePos;
        lastMousePos = Input.mousePosition;
        inputPins["Delta.X"].Value = delta.x;
        inputPins["Delta.Y"].Value = delta.y;

        //Scroll wheel state
        inputPins["ScrollWheel"].Value = Input.GetAxisRaw("Mouse ScrollWheel");
    }
}
