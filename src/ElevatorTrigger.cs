/*
 * Calls the connected elevator when Lulu lands on this trigger and reports a faulty press when
 * Marco does. A monkey that enters while airborne is polled until grounded, and then acts only if
 * the sign test passes. isActive stops Lulu from switching the elevator again until she leaves.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ElevatorTrigger : MonoBehaviour 
{
	public Elevator ConnectedElevator;
	bool isActive;
	
	void OnTriggerEnter(Collider cldr)
	{
		MonkeyLulu lulu = cldr.gameObject.GetComponent<MonkeyLulu> ();
		MonkeyMarco marco = cldr.gameObject.GetComponent<MonkeyMarco> ();
		if (lulu != null)
		{
			if (!isActive)
			{
				if (lulu.IsGrounded()) {
					callElevator(lulu);
				}
				else
				{
					StartCoroutine("checkIfMonkeyGrounded", lulu);
				}
			}
		}
		else if(marco != null)
		{
			if (marco.IsGrounded())
			{
				wrongCharacterInteraction(marco);
			}
			else
			{
				StartCoroutine("checkIfMonkeyGrounded", marco);
			}
		}
	}
	
	void callElevator(MonkeyLulu lulu)
	{
		if (!isActive)
		{
			lulu.CallElevator();
			ConnectedElevator.Switch();
			isActive = true;
		}
	}
	
	void wrongCharacterInteraction(MonkeyMarco marco)
	{
		marco.FaultyButtonPressed();
	}
	
	/// <summary>
	/// Polls every 0.2 s. The dot product reduces to localScale.x times the x of the direction from
	/// the trigger to the monkey, so it is negative only when their signs differ; for example,
	/// scale x 1 with the monkey left of the trigger gives -1.
	/// </summary>
	IEnumerator checkIfMonkeyGrounded(MonkeyController monkeyController)
	{
		while (!monkeyController.IsGrounded())
		{
			yield return new WaitForSeconds(.2f);
		}
		
		float dotProduct = Vector3.Dot(new Vector3(monkeyController.transform.localScale.x,0,0), (monkeyController.transform.position - transform.position).normalized);
		if (dotProduct < 0)
		{
			if (monkeyController.GetType() == typeof(MonkeyMarco))
			{
				wrongCharacterInteraction(monkeyController as MonkeyMarco);
			}
			else if(monkeyController.GetType() == typeof(MonkeyLulu))
			{
				callElevator(monkeyController as MonkeyLulu);
			}
		}
	}
	
	void OnTriggerExit(Collider cldr)
	{
		// Stopping by name cancels every pending grounded check on this trigger, including one for
		// the other monkey.
		StopCoroutine ("checkIfMonkeyGrounded");
		MonkeyLulu lulu = cldr.gameObject.GetComponent<MonkeyLulu> ();
		if (lulu != null)
		{
			isActive = false;
		}
	}
}
