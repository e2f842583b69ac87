/*
 * Moves a charge each frame along its parent wire's local right axis, scaled by speed. On touching
 * a collider tagged "Wire" that is not in grandparents, it reparents onto that wire and keeps only
 * its along-wire x offset.
 */
using UnityEngine;
using System.Collections.Generic;
public class Charge : MonoBehaviour {

	public Transform chargePrefab;
	public float speed = 0.005f;
	public List<GameObject> grandparents = new List<GameObject>();
	// Update is called once per frame
	void Update ()
	{
		transform.position += transform.parent.TransformDirection(Vector3.right * speed);
		
	}
	
	void OnTriggerEnter(Collider other)
	{
		if (other.CompareTag("Wire") && !grandparents.Contains(other.gameObject)) {
			transform.parent = other.transform;
			transform.localPosition = new Vector3(transform.localPosition.x, 0,0);
		}
	}
}
