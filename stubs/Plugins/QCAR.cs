// Stand-in for the AR tracker plug-in (not the plug-in): there is no camera here; the host sets a
// trackable's status and each change is passed to the registered handlers. Called members only.
using System.Collections.Generic;
using UnityEngine;

public class TrackableBehaviour : MonoBehaviour
{
    public enum Status { UNKNOWN, UNDEFINED, NOT_FOUND, DETECTED, TRACKED }

    public string mTrackableName;
    Status status = Status.NOT_FOUND;
    readonly List<ITrackableEventHandler> handlers = new List<ITrackableEventHandler>();

    public string TrackableName { get { return mTrackableName; } }
    public Status CurrentStatus { get { return status; } }

    public void RegisterTrackableEventHandler(ITrackableEventHandler handler) { handlers.Add(handler); }

    /// <summary>The host's side: the tracker saw the target change status.</summary>
    public void OnTrackerUpdate(Status newStatus)
    {
        if (newStatus == status) return;
        Status previous = status;
        status = newStatus;
        foreach (ITrackableEventHandler h in handlers.ToArray()) h.OnTrackableStateChanged(previous, newStatus);
    }
}

public class VirtualButtonBehaviour : MonoBehaviour { }
