/*
 * Echo effect for the sequencer. initializeFilter finds the scene's echo filter and fills the step
 * tables; modifyFilter enables the filter and applies the delay and wet mix for the current step.
 * Steps index the tables one-based, and step 0 or below uses the first entry, which is dry with no
 * delay.
 */
using UnityEngine;

public class SequencerFilterEcho : SequencerAudioFilter {
	
	public AudioEchoFilter MyFilter;

	private float[] audioDelay = new float[5];
	private float[] audioWetMix = new float[5];
	
	// Use this for initialization
	override protected void initializeFilter () {
		// no start method in inheritance.. :(
		
		// min and max is not compatible..
		min =0;
		max = 22000;
		
		audioWetMix[0] = 0.0f;
		audioWetMix[1] = 1f;
		audioWetMix[2] = 1f;
		audioWetMix[3] = 1f;
		audioWetMix[4] = 1f;
		
		audioDelay[0] = 0f;
		audioDelay[1] = 10f;
		audioDelay[2] = 12f;
		audioDelay[3] = 14f;
		audioDelay[4] = 20f;
		
		
		MyFilter = FindObjectOfType(typeof(AudioEchoFilter)) as AudioEchoFilter;
		myFilterType = SequencerFilterChoice.AudioFilterEnum.Echo;
		
		MyFilter.decayRatio = 0.95f;
	}
	
	override protected void modifyFilter(){
		
		// check if active..
		
		base.modifyFilter();
		
		if (!MyFilter.enabled){
			MyFilter.enabled = true;
		}
		
		// Example: currentStep 3 reads index 2, giving wet mix 1 and delay 12.
		if (currentStep >=1 ){
			MyFilter.wetMix = audioWetMix[currentStep-1];	
			MyFilter.delay = audioDelay[currentStep-1];
		} else{
			MyFilter.wetMix = audioWetMix[0];	
			MyFilter.delay = audioDelay[0];
		}
	
	}
	
	override internal void TapFilter(){
		base.TapFilter();
		
		// no return..?
	}
}
