/*
 * Contract for zappable objects, where Zap receives the zapper's position as a Vector3.
 */
using UnityEngine;

public interface iZapable {

	void Zap(Vector3 zapperPos);
}
