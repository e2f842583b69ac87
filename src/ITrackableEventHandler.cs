/*
 * Callback contract that receives both the previous and the new TrackableBehaviour status when
 * that status changes.
 */
using UnityEngine;

public interface ITrackableEventHandler
{    
    #region PUBLIC_METHOD
    
    void OnTrackableStateChanged(
                                TrackableBehaviour.Status previousStatus, 
                                TrackableBehaviour.Status newStatus);
    
    #endregion // PUBLIC_METHOD
}
