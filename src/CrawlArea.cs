/*
 * Starts Lulu crawling when her CharacterController enters while she is not crawling, and stops
 * crawling when any of her colliders leaves.
 */
using UnityEngine;

public class CrawlArea : MonoBehaviour {

	public BoxCollider MyCollider;

	void OnTriggerEnter (Collider cldr) {
		MonkeyLulu monkey = cldr.gameObject.GetComponent<MonkeyLulu> ();
		if ( monkey!= null && !monkey.isCrawling && cldr.GetType() == typeof(CharacterController))
		{
			monkey.StartCrawling(this);	
		}
	}
	void OnTriggerExit(Collider cldr)
	{
		MonkeyLulu monkey = cldr.gameObject.GetComponent<MonkeyLulu> ();
		if ( monkey!= null)
		{
			monkey.StopCrawling(this);	
		}
	}
}
