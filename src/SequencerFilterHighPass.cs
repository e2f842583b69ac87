/*
 * High-pass effect step. modifyFilter enables the scene's high-pass filter and sets its cutoff and
 * resonance from five-entry tables indexed by currentStep minus one. Steps below 1 fall back to
 * the first entry.
 */
using UnityEngine;

public class SequencerFilterHighPass : SequencerAudioFilter {

	public AudioHighPassFilter MyFilter;
	private float[] audioCutoff = new float[5];
	private float[] audioResonace = new float[5];
	
	// Use this for initialization
	override protected void initializeFilter () {
		// no start method in inheritance.. :(
		
		// min and max is not compatible..
		min =10;
		max = 2000;
		
		audioCutoff[0] = 0f;
		audioCutoff[1] = 100f;
		audioCutoff[2] = 200f;
		audioCutoff[3] = 500f;
		audioCutoff[4] = 1100f;

		audioResonace[0] = 0f;
		audioResonace[1] = 5f;
		audioResonace[2] = 8f;
		audioResonace[3] = 10f;
		audioResonace[4] = 10f;
		
		MyFilter = FindObjectOfType(typeof(AudioHighPassFilter)) as AudioHighPassFilter;
		myFilterType = SequencerFilterChoice.AudioFilterEnum.HighPass;
	}
	
	override protected void modifyFilter(){
		
		// check if active..
		
		base.modifyFilter();
		
		if (!MyFilter.enabled){
			MyFilter.enabled = true;
		}
		
		
		
		// Example: currentStep 4 reads index 3, giving cutoff 500 and resonance 10. Entry 0 has
		// cutoff 0, which lets the whole signal through.
		if (currentStep >=1 ){
		
			MyFilter.cutoffFrequency = audioCutoff[currentStep -1];
			MyFilter.highpassResonaceQ = audioResonace[currentStep -1];
		} else{
			MyFilter.cutoffFrequency = audioCutoff[0];
			MyFilter.highpassResonaceQ = audioResonace[0];
		}
		
		
	}
	
	override internal void TapFilter(){
		base.TapFilter();
		
		// no return..?
	}
}
