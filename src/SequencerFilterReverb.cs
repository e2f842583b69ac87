using UnityEngine;

public class SequencerFilterReverb : SequencerAudioFilter {
	
	public AudioReverbFilter MyFilter;
	
	// Use this for initialization
	override protected void initializeFilter () {
		// no start method in inheritance.. :(
		
		// min and max is not compatible..
		
		
		min = -10000;
		// Range from -10000 to 0 for room, which is set directly from filterValue.
		max = 0;
		
		
		
		MyFilter = FindObjectOfType(typeof(AudioReverbFilter)) as AudioReverbFilter;
		myFilterType = SequencerFilterChoice.AudioFilterEnum.Reverb;
	}
	
	override protected void modifyFilter(){
		
		// check if active..
		
		base.modifyFilter();
		
		if (!MyFilter.enabled){
			MyFilter.enabled = true;
		}
		
		// Unlike the other filters, this takes the continuous filterValue, not a step table.
		MyFilter.room = filterValue;
	}
	
	override internal void TapFilter(){
		base.TapFilter();
		
		// no return..?
	}
}
