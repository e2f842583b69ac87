/*
 * Startup scene: optionally marks every level complete and records the full game purchase, then
 * waits a tenth of a second, starts the standard music on the persistent audio controller and
 * loads the main menu.
 */
using UnityEngine;
using System.Collections;

public class Preloader : MonoBehaviour {
	
	public AudioClip MusicClip;
	
	public bool UNLOCKALLLEVELS;
	

	IEnumerator Start(){
		
		
		if (UNLOCKALLLEVELS){
			foreach (GameEnum.LevelEnum level in System.Enum.GetValues(typeof(GameEnum.LevelEnum))){
				StateController.CompleteLevel(level,true);
			}
			
			StateController.SavePurchaseInPrefs(ShopController.PurchaseType.fullgame,true);
			
		}
		
				
		yield return new WaitForSeconds(0.1f);
		PersistentAudioController pac = PersistentAudioController.Instance;
		pac.PlayStandardMusic(MusicClip);
		
		StateController.LoadNewScene(GameEnum.LevelEnum.MainMenu);
	}
}
