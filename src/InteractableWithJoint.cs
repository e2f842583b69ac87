/*
 * An Interactable that records every Attachable holding it and removes itself from each one before
 * the base destruction runs; its joint point is its position offset by HingePos.
 */
#region

using UnityEngine;
using System.Collections.Generic;

#endregion

public class InteractableWithJoint : Interactable
{
    public Vector3 HingePos;

    internal List<Attachable> AttachedTo = new List<Attachable>();

    public override void InitiateDestruction()
    {

        foreach (var attachable in AttachedTo)
        {
            attachable.RemoveInteractable(this);
        }

        base.InitiateDestruction();

    }

    internal void SetAffected(Attachable attachable)
    {
        AttachedTo.Add(attachable);
    }

    public Vector3 GetJointPos()
    {
        return transform.position + HingePos;
    }
}
