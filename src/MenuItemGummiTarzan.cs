/*
 * Opens a fixed web page when the shared icon-pressed event names this object; the handler is
 * removed again when the object is disabled.
 */
using UnityEngine;

public class MenuItemGummiTarzan : MonoBehaviour {
	
	
	void Start(){
		MultiControlEvent.IconPressedEvent += MultiControlEvent_IconPressedEvent;
	}
	
	private void MultiControlEvent_IconPressedEvent (GameObject go)
	{
		if (go ==this.gameObject){
			
			Application.OpenURL("http://m.partner.example");
		}
	}
	
	void OnDisable(){
		MultiControlEvent.IconPressedEvent -= MultiControlEvent_IconPressedEvent;
	}
}
