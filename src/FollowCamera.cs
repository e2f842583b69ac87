/*
 * Eases the camera each frame toward 0.3 times the target's position plus offset, clamped in x and
 * y to bounds. With speed 5 at 0.02 s per frame, it closes 10% of the gap each frame.
 */
using UnityEngine;

public class FollowCamera : MonoBehaviour {
	
	public GameObject target;
	public Vector3 offset;
	public float cameraMoveSpeed = 5f;
	public Rect bounds = new Rect();
	// Update is called once per frame
	void Update () 
	{
		if (target) 
		{
			
			Vector3 newPosition = target.transform.position*.3f + offset;
			newPosition.x = Mathf.Clamp(newPosition.x, bounds.xMin, bounds.xMax);
			newPosition.y = Mathf.Clamp(newPosition.y, bounds.yMin , bounds.yMax);
			
			newPosition =  Vector3.Lerp(transform.position, newPosition, Time.deltaTime * cameraMoveSpeed);
			transform.position = newPosition;
		}
	}
}
