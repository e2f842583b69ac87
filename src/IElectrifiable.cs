using UnityEngine;

public interface IElectrifiable {
	//when you are about to be electrified 
	void Electrify (Vector3 zapperPos);
	//you are on the wire
	void ElectrifyOnWire();
	//get off the wire
	void GetOffWire();
	
	/// <summary>
	/// Exposes the implementer's Transform to callers holding only this interface.
	/// </summary>
	Transform GetTransform();
}
