using UnityEngine;

public class SequencerFilterDistortion : SequencerAudioFilter {
	
	public AudioDistortionFilter MyFilter;
	
	/// <summary>
	/// Index is currentStep-1, so steps 1 to 5 map to entries 0 to 4.
	/// </summary>
	public float[] audioDistortion = new float[5];
	
	// Use this for initialization
	override protected void initializeFilter () {
		// no start method in inheritance.. :(
		
		audioDistortion[0] = 0;
		audioDistortion[1] = 0.4f;
		audioDistortion[2] = 0.6f;
		audioDistortion[3] = 0.8f;
		audioDistortion[4] = 0.95f;
		// min and max is not compatible..
		min =0;
		max = 0.95f;
		
		MyFilter = FindObjectOfType(typeof(AudioDistortionFilter)) as AudioDistortionFilter;
		myFilterType = SequencerFilterChoice.AudioFilterEnum.Distortion;
	}
	
	override protected void modifyFilter(){
		
		// check if active..
		
		base.modifyFilter();
		
		if (!MyFilter.enabled){
			MyFilter.enabled = true;
		}
		
		// At step 0 the level is left as it was, unlike the other filters, which reset.
		if (currentStep >=1 ){
			MyFilter.distortionLevel = audioDistortion[currentStep-1];
		}
	}
	
	override internal void TapFilter(){
		base.TapFilter();
		
		// no return..?
	}
}
