/*
 * Base for components that react to a TrackableBehaviour on the same GameObject. On Start it
 * registers itself as a handler, then on each status change it sets tracked and calls OnTracked
 * for DETECTED or TRACKED and OnLost for every other status.
 */
using UnityEngine;

public abstract class BaseTrackableHandler : MonoBehaviour, ITrackableEventHandler
{
    protected bool tracked;

    protected abstract void OnTracked();
    protected abstract void OnLost();

    #region UNITY_MONO_METHODS

    public void Start()
    {
        GetComponent<TrackableBehaviour>().RegisterTrackableEventHandler(this);
    }

    #endregion

    #region PUBLIC_METHODS

    public void OnTrackableStateChanged(
                TrackableBehaviour.Status previous,
                TrackableBehaviour.Status current)
    {
        if (current == TrackableBehaviour.Status.DETECTED ||
            current == TrackableBehaviour.Status.TRACKED)
        {
            tracked = true;
            OnTracked();
        }
        else 
        {
            tracked = false;
            OnLost();
        }
    }

    #endregion
}
