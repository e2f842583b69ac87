using UnityEngine;

public class SequencerFilterChorus : SequencerAudioFilter {
	
	public AudioChorusFilter MyFilter;

	// Use this for initialization
	override protected void initializeFilter () {
		// no start method in inheritance.. :(
		
		// min and max is not compatible..
		min =0;
		// Placeholder range; modifyFilter changes no chorus parameter.
		max = 22000;
		
		
		
		MyFilter = FindObjectOfType(typeof(AudioChorusFilter)) as AudioChorusFilter;
		myFilterType = SequencerFilterChoice.AudioFilterEnum.Chorus;
	}
	
	override protected void modifyFilter(){
		
		// check if active..
		
		base.modifyFilter();
		
		if (!MyFilter.enabled){
			// Turns the filter on the first time it is used; nothing here turns it off again.
			MyFilter.enabled = true;
		}
		
		
		
		Debug.Log("NO MODIFICATIONS TO THIS FILTER " + GetType());
	}
	
	override internal void TapFilter(){
		base.TapFilter();
		
		// no return..?
	}
}
