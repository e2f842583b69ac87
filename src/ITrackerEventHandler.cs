using UnityEngine;

/// <summary>
/// Handlers run every cycle, so per-call work adds to frame time.
/// </summary>
public interface ITrackerEventHandler
{
    #region PUBLIC_METHODS
    
    /// Called when camera update after images are tracked by all trackables defined in
    /// Active tracker, even some trackables are not present in the current camera frame
    void OnTrackablesUpdated(); // Called in each cycle of QCARBehaviour.LateUpdate()
    
    #endregion // PUBLIC_METHODS
}
