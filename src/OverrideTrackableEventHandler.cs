/*
 * Shows or hides every renderer under this object as its tracking target is found or lost. Start
 * registers with the TrackableBehaviour on this object and then hides everything. Each status
 * change enables the renderers for DETECTED or TRACKED and disables them for any other status.
 */
using UnityEngine;

public class OverrideTrackableEventHandler : MonoBehaviour, ITrackableEventHandler
{
	
	private TrackableBehaviour mTrackableBehaviour;
    public DanceController MyDanceController;
    public Animation MyAnimSet;

	void Start()
	{
		mTrackableBehaviour = GetComponent<TrackableBehaviour>();
        if( mTrackableBehaviour )
        {
            mTrackableBehaviour.RegisterTrackableEventHandler(this);
        }
        OnTrackingLost();
	}

    

    #region ITrackableEventHandler Members

    public void OnTrackableStateChanged(
	TrackableBehaviour.Status previousStatus,
	TrackableBehaviour.Status newStatus)
    {
        if (newStatus == TrackableBehaviour.Status.DETECTED ||
            newStatus == TrackableBehaviour.Status.TRACKED)
        {
            OnTrackingFound();
        }
        else
        {
            OnTrackingLost();
        }
    }
    #endregion

    void OnTrackingFound()
    {
        // Passing true includes renderers on inactive children, so they are already switched on if
        // those children become active later.
        Renderer[] rendererComponents = GetComponentsInChildren<Renderer>(true);

        // Enable rendering:
        foreach (Renderer component in rendererComponents)
        {
            component.enabled = true;
        }

        Debug.Log("Trackable " + mTrackableBehaviour.TrackableName + " found");
    }


    void OnTrackingLost()
    {
        Renderer[] rendererComponents = GetComponentsInChildren<Renderer>(true);

        // Disable rendering:
        foreach (Renderer component in rendererComponents)
        {
            component.enabled = false;
        }

        Debug.Log("Trackable " + mTrackableBehaviour.TrackableName + " lost");
    }
}
