/*
 * Chooses the effect for a button from FilterEnum, set in the inspector. Awake adds the matching
 * SequencerAudioFilter subclass to the same object and hands it the filter type and indicator
 * renderer. Taps and SequencerController's world changes are then forwarded to that component.
 */
using UnityEngine;

public class SequencerFilterChoice : MonoBehaviour {

    public enum AudioFilterEnum
    {
        HighPass,
        LowPass,
        Echo,
        Reverb,
        Chorus,
        Distortion
    }
	
	public Renderer FilterTypeRender;

    //Applies the given filter based on the enum chosen in the inspector
    public void Awake() {
		// Subscribed in Awake and removed in OnDisable.
		SequencerController.WorldChangeEvent += this.SequencerController_WorldChangeEvent;
        switch (this.FilterEnum)
        {
            case AudioFilterEnum.HighPass:
                MyFilter = addFilterControl(typeof(SequencerFilterHighPass));
                break;
            case AudioFilterEnum.LowPass:
                MyFilter = addFilterControl(typeof(SequencerFilterLowPass));
                break;
            case AudioFilterEnum.Echo:
				MyFilter = addFilterControl(typeof(SequencerFilterEcho));
                break;
            case AudioFilterEnum.Reverb:
                MyFilter = addFilterControl(typeof(SequencerFilterReverb));
                break;
            case AudioFilterEnum.Chorus:
                MyFilter = addFilterControl(typeof(SequencerFilterChorus));
                break;
            case AudioFilterEnum.Distortion:
				MyFilter = addFilterControl(typeof(SequencerFilterDistortion));
                break;
            default:
                Debug.LogError("NO SUCH ENUM IN FILTERS");
                break;
        }
		// AddComponent on an active object runs the new component's Awake at once, so its
		// initializeFilter runs before the type is set here.
		MyFilter.SetFilterType(FilterEnum);
		MyFilter.SetFilterTypeRender(FilterTypeRender);
    }

	private void SequencerController_WorldChangeEvent (SequencerLevelCluster.ClusterEnum newWorld)
	{
		MyFilter.SetNewWorld(newWorld);
	}

    public void TapFilter()
    {
        MyFilter.TapFilter();
    }

    private SequencerAudioFilter addFilterControl(System.Type filterType)
    {
        // The as cast gives null for a type that is not a SequencerAudioFilter.
        return gameObject.AddComponent(filterType) as SequencerAudioFilter;
    }

    private SequencerAudioFilter MyFilter;
    public AudioFilterEnum FilterEnum;
	
	void OnDisable() {
		SequencerController.WorldChangeEvent -= this.SequencerController_WorldChangeEvent;
	}
}
