/*
 * Lowers a leaf when something enters its trigger while it is up, and raises it after downTime
 * once everything that entered has left. Animation events from a child component switch the leaf
 * collider and state: on sets it up, off sets it down. Awake must run before any trigger, because
 * it hands the child Animation to the animation controller.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BananaLeaf : MonoBehaviour {

	public Collider LeafCollider;
	AnimController animController;
	Animation animSet;
	bool leafIsHeldBack = false;
	float downTime = 3f;
	/// <summary>
	/// Objects now inside the trigger, each listed once; the leaf stays held back until this list
	/// is empty.
	/// </summary>
	List<GameObject> enteredObjects = new List<GameObject> ();

	private enum LeafState
	{
		up,
		down,
		moving
	}
	private LeafState myState;
	// Use this for initialization
	void Awake () 
	{
		AnimationEventController controller = gameObject.GetComponentInChildren<AnimationEventController> ();
		
		if (controller != null) 
		{
			controller.AnimationCollisionChangeEvent += aec_AnimationCollisionChangeEvent;
		}
		animController = gameObject.GetComponent<AnimController> ();
		animSet = gameObject.GetComponentInChildren<Animation> ();
		animController.setAnimSet (animSet);
	}
	
	void aec_AnimationCollisionChangeEvent (bool isOn)
	{
		if (isOn) 
		{
			turnOn();
		}
		else
		{
			turnOff();
		}
	}
	
	void turnOn () 
	{
		myState = LeafState.up;
		LeafCollider.enabled = true;
	}
	
	void turnOff () 
	{
		LeafCollider.enabled = false;
		myState = LeafState.down;
		// Restarts the wait that goDown began, so the leaf goes up once.
		StopCoroutine ("goUp");
		StartCoroutine ("goUp");
		
	}

	void OnTriggerEnter(Collider cldr)
	{
		if (!enteredObjects.Contains(cldr.gameObject))
		{
			enteredObjects.Add(cldr.gameObject);	
		}
		// Only an up leaf reacts; while it is moving or down, entries are just recorded.
		if (myState == LeafState.up) {
			goDown();
		}
	}
	
	void OnTriggerExit(Collider cldr)
	{
		enteredObjects.Remove(cldr.gameObject);
		if (enteredObjects.Count == 0)
		{
			leafIsHeldBack = false;	
		}
	}
	
	void goDown()
	{
		leafIsHeldBack = true;
		myState = LeafState.moving;
		animController.LeafDown ();
		StartCoroutine ("goUp");
	}
	
	IEnumerator goUp()
	{
		yield return new WaitForSeconds (downTime);
		// After the timed wait, this checks once per frame until OnTriggerExit clears
		// leafIsHeldBack.
		while (leafIsHeldBack) 
		{
			yield return null;
		}
		animController.LeafUp ();
	}
}
