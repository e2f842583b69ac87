/*
 * Hangs an interactable from one or more jointed objects and lets it swing or fall when they let
 * go. Start registers it with each listed InteractableWithJoint. When one of them calls
 * RemoveInteractable, it leaves ConnectedTo, and then either a hinge to the first remaining owner
 * is added or the last hinge is destroyed. Either way the body turns non-kinematic until
 * checkForStandStill sees it settle, then it is frozen again and a random collision sound plays.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Attachable : Interactable
{
    /// <summary>
    /// Joint owners this object hangs from; a new hinge always connects to index 0.
    /// </summary>
    public List<InteractableWithJoint> ConnectedTo;
    public AudioClip[] CollisionSounds;

    public void Start()
    {
        if (ConnectedTo != null)
        {
            foreach (InteractableWithJoint c in ConnectedTo)
            {
                if (c != null)
                {
                    c.SetAffected(this);
                }
            }
        }

    }

    internal void RemoveInteractable(InteractableWithJoint interactable)
    {
        ConnectedTo.Remove(interactable);
        if (ConnectedTo.Count >= 1)
        {
            addHinge();
        }
        else
        {
            removeLastHinge();
        }
    }

    private void removeLastHinge()
    {
        HingeJoint h = GetComponent<HingeJoint>();
        if (h != null)
        {
            Destroy(h);
            rigidbody.isKinematic = false;
            StartCoroutine(checkForStandStill(true));
        }
    }

    private void addHinge()
    {
        Vector3 jointPos = ConnectedTo[0].GetJointPos();
        HingeJoint h = gameObject.AddComponent<HingeJoint>();
        // GetJointPos gives a world point, but a hinge anchor is local, hence the inverse
        // transform.
        h.anchor = transform.InverseTransformPoint(jointPos);
        h.axis = new Vector3(0, 0, 1f);
        h.connectedBody = ConnectedTo[0].rigidbody;
        rigidbody.isKinematic = false;
        StartCoroutine(checkForStandStill(false));
    }

    private IEnumerator checkForStandStill(bool shouldRemoveCollider)
    {
        // The short wait lets the released body gain speed first; otherwise the velocity check
        // could pass at once and freeze it in place.
        yield return new WaitForSeconds(0.2f);
        while(rigidbody.velocity.magnitude > 0.1f)
        {
            yield return new WaitForFixedUpdate();
        }
        rigidbody.isKinematic = true;
        myAudioSource.clip = getRandom(CollisionSounds);
        myAudioSource.Play();
        // Only the fall after the last hinge is gone disables the collider; a re-hinged object
        // keeps it.
        if (shouldRemoveCollider)
        {
            collider.enabled = false;
        }
    }
}
