/*
 * Polls keys each frame and maps Escape to the back action and Menu to the menu action. Back
 * either quits the application or, in CustomAction mode, raises OnBackPressed; menu raises
 * OnMenuPressed when it has subscribers.
 */
using UnityEngine;

public class MobileButtonListener : MonoBehaviour {

    public delegate void MobileButtonHandler ();

    public enum Mode
    {
        ApplicationQuit,
        CustomAction
    }

    /// <summary>
    /// These handlers are static, so all instances of this component share them.
    /// </summary>
    public static MobileButtonHandler OnBackPressed;
    public static MobileButtonHandler OnMenuPressed;

    public Mode onPressed;

    private void OnVolver ()
    {
        if (onPressed == Mode.ApplicationQuit)
        {
            Application.Quit();
        }
        else
        {
            if (OnBackPressed != null)
            {
                OnBackPressed();
            }
        }
    }

    private void OnMenu ()
    {
        if (OnMenuPressed != null)
        {
            OnMenuPressed();
        }
    }

    void Update ()
    {
        if (Input.anyKeyDown)
        {
            // Escape wins when both keys are held.
            if (Input.GetKey(KeyCode.Escape))
            {
                OnVolver();
            }
            else if (Input.GetKey(KeyCode.Menu))
            {
                OnMenu();
            }
        }
    }


}
