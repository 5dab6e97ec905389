/*
 * An NGUI on-screen joystick that writes to the ScreenJoystick device matching joystickNumber.
 * Awake attaches the press and drag handlers to the background. Start finds the device and
 * computes how far the knob can travel. While the joystick is pressed, the knob follows the
 * pointer, clamped to that radius, and X and Y are set to the offset divided by the radius, so the
 * vector's length is at most 1. On release the knob tweens back, the panel fades to its idle
 * alpha, and X and Y return to 0.
 */
using UnityEngine;
using System.Collections;


public class ScreenJoystickUI : MonoBehaviour 
{
    protected UIRoot uiRoot;
    public UIWidget background;
    public UIWidget draggable;
    /// <summary>
    /// The knob's screen position when the press started. Drag offsets are measured from this
    /// point.
    /// </summary>
    protected Vector2 screenCenter;
    private float maxRadius;
    protected float currentAlpha;
    private float distance;
    private bool isEnabled = true;
    private bool isPressed;
    public float draggableReturnTime = 1.0f;
    public float fadeTime = 1.0f;
    /// <summary>
    /// Extra margin subtracted from the travel radius so the knob stays inside the background.
    /// </summary>
    public float draggableOffset;
    public float normalStateAlpha = 0.1f;
    /// <summary>
    /// Only joysticks 1 and 2 are registered by InputDeviceManager, so any other number leaves the
    /// device null.
    /// </summary>
    public int joystickNumber = 1;
    protected ScreenJoystickDevice device;

    public bool IsEnabled
    {
        get
        {
            return isEnabled;
        }
    }

    public float MaxRadius
    {
        get
        {
            return maxRadius;
        }
    }

    public float Distance
    {
        get
        {
            return distance;
        }
    }

    public bool IsPressed
    {
        get
        {
            return isPressed;
        }
    }
    
    protected virtual void Awake () 
    {
        uiRoot = transform.GetComponentInParent<UIRoot> ();
        if (background == null || draggable == null)
        {
            Debug.LogError ("You must drag the joystick components");
            // With no handlers attached, the joystick never reacts to input.
            return;
        }

        if (background.collider == null)
        {
            // NGUI needs a collider on the background to send it press and drag events.
            NGUITools.AddWidgetCollider (background.gameObject);
        }

        UIEventListener.Get (background.gameObject).onPress += OnButtonPress;
        UIEventListener.Get (background.gameObject).onDrag += OnButtonDrag;
    }

    protected virtual void Start()
    {
        // This lookup happens in Start, after every Awake has run, and the InputDeviceManager
        // static constructor creates the device on first use.
        device = InputDeviceManager.GetDevice("ScreenJoystick" + joystickNumber) as ScreenJoystickDevice;
        // For example, a background scale of 200, a knob scale of 60 and an offset of 10 give 100
        // - 30 - 10 = 60.
        maxRadius = background.transform.localScale.x / 2 - draggable.transform.localScale.x / 2 - draggableOffset;
        UpdatePanelAlpha(normalStateAlpha);
    }

    protected virtual void Update()
    {
    }

    #region Joystick Events
    protected virtual void OnButtonPress(GameObject go,  bool isPressed)
    {
        this.isPressed = isPressed;
        device.GetDevicePin("Pressed").Value = (this.isPressed ? 1 : 0);
        if (isPressed)
        {
            screenCenter = UICamera.currentCamera.WorldToScreenPoint (draggable.transform.position);
            // Stopping running tweens keeps a fade-out or knob return from the previous release
            // from fighting the new press.
            iTween.Stop (gameObject);
            iTween.Stop (draggable.gameObject);
            iTween.ValueTo (gameObject, new Hashtable () { {"time", fadeTime}, {"from", currentAlpha}, {"to", 1}, { "onupdate", "UpdatePanelAlpha" } });
            UpdateDraggable ();
        }
        else 
        {
            
            // The knob tweens back to its local origin over draggableReturnTime seconds.
            iTween.MoveTo (draggable.gameObject, new Hashtable () { { "time", draggableReturnTime }, { "position", Vector3.zero }, { "isLocal", true } });
            iTween.ValueTo (gameObject, new Hashtable () { {"time", fadeTime}, {"from", currentAlpha}, {"to", normalStateAlpha}, { "onupdate", "UpdatePanelAlpha" } });
            device.GetDevicePin("X").Value = 0;
            device.GetDevicePin("Y").Value = 0;
        }        
    }
    
    protected virtual void OnButtonDrag(GameObject go, Vector2 delta)
    {
        UpdateDraggable ();
    }

    protected virtual void UpdateDraggable()
    {
        Vector2 diffPos = (Vector2)Input.mousePosition - screenCenter;
        // This converts screen pixels to NGUI units. With a manualHeight of 720 on a 1080-pixel
        // screen, a 90-pixel drag becomes 60 units.
        diffPos *= (float)uiRoot.manualHeight / Screen.height;
        distance = diffPos.magnitude;
        if (distance > maxRadius)
        {
            // Lerp with t = maxRadius / distance scales the vector down to the radius. For
            // example, (80, 60) at distance 100 with a radius of 60 becomes (48, 36).
            diffPos = Vector2.Lerp (Vector2.zero, diffPos, maxRadius / distance);
        }
        // Continuing the example, (48, 36) / 60 sets X to 0.8 and Y to 0.6.
        device.GetDevicePin("X").Value = diffPos.x / maxRadius;
        device.GetDevicePin("Y").Value = diffPos.y / maxRadius;
        draggable.transform.localPosition = diffPos;
    }
    #endregion

    //Called by iTween
    private void UpdatePanelAlpha(float value)
    {
        // Storing currentAlpha lets the next fade start from wherever the last one stopped.
        currentAlpha = value;
        background.alpha = currentAlpha;
        draggable.alpha = currentAlpha;
    }

    public virtual void Enable()
    {
        // Turning the collider on or off starts or stops the press and drag events from the
        // background.
        background.collider.enabled = true;
        isEnabled = true;
    }

    public virtual void Disable()
    {
        background.collider.enabled = false;
        isEnabled = false;
    }
}
