/*
 * Low-pass effect step. modifyFilter enables the scene's low-pass filter and sets cutoff and
 * resonance from tables indexed by currentStep minus one; steps below 1 use the first entry.
 */
using UnityEngine;

public class SequencerFilterLowPass : SequencerAudioFilter {

	public AudioLowPassFilter MyFilter;
	private float[] audioCutoff = new float[5];
	private float[] audioResonace = new float[5];
	
	// Use this for initialization
	override protected void initializeFilter () {
		// no start method in inheritance.. :(
		
		// min and max is not compatible..
		min =21000;
		max = 100;
		
		// Cutoff falls as the step rises, from 21000 at entry 0, above the audible range, down to
		// 230 at entry 4.
		audioCutoff[0] = 21000f;
		audioCutoff[1] = 8000f;
		audioCutoff[2] = 2700f;
		audioCutoff[3] = 500f;
		audioCutoff[4] = 230f;

		audioResonace[0] = 0f;
		audioResonace[1] = 10f;
		audioResonace[2] = 6f;
		audioResonace[3] = 5f;
		audioResonace[4] = 5f;
		
		MyFilter = FindObjectOfType(typeof(AudioLowPassFilter)) as AudioLowPassFilter;
		myFilterType = SequencerFilterChoice.AudioFilterEnum.LowPass;
	}
	
	override protected void modifyFilter(){
		
		// check if active..
		
		base.modifyFilter();
		
		if (!MyFilter.enabled){
			MyFilter.enabled = true;
		}
		
		
		// Example: currentStep 2 reads index 1, giving cutoff 8000 with resonance 10.
		if (currentStep >=1 ){
			MyFilter.cutoffFrequency = audioCutoff[currentStep-1];	
			MyFilter.lowpassResonaceQ = audioResonace[currentStep-1];
		} else{
			MyFilter.cutoffFrequency = audioCutoff[0];
			MyFilter.lowpassResonaceQ = audioResonace[0];	
		}
		
	}
	
	override internal void TapFilter(){
		base.TapFilter();
		
		// no return..?
	}
}
