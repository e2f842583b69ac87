/*
 * Contract for objects that an Elevator can attach, detach and move.
 */
using UnityEngine;

public interface iAttachable {
	void Attach (Elevator elevator);
	void Detach ();
	void MoveByElevator (bool value);
	GameObject GetGameObject();
}
