/*
 * Base behaviour for a stepped audio effect button, whose step 0 means off and steps 1 to
 * filterSteps are spread evenly from min to max. Subclasses can override initializeFilter to fill
 * currentStep during Awake, and modifyFilter to apply the value. Start then sets the toggle button
 * to the step. TapFilter advances and saves the step under the filter type and world, and
 * SetNewWorld reloads it, so SetFilterType must be called before either.
 */
using UnityEngine;

public class SequencerAudioFilter : MonoBehaviour {

	public float min;
	public float max;

	protected float filterValue = 1f;
	/// <summary>
	/// Number of active steps; with 5, a tap from step 5 wraps back to 1.
	/// </summary>
	protected int filterSteps = 5;
	/// <summary>
	/// 0 means the effect is off; active values run from 1 to filterSteps and double as the toggle
	/// button's state index.
	/// </summary>
	protected int currentStep;
	
	private float initialRotatePos = 130f;
	/// <summary>
	/// Total sweep of 260 degrees, split evenly over the steps by getRotateValue.
	/// </summary>
	private float rotateDist = 180 + 80;
	
	protected SequencerFilterChoice.AudioFilterEnum myFilterType;
	
	private UIStateToggleBtn myToggleBtn;

	private Renderer myFilterRender;
	
	void Awake(){
		myToggleBtn = GetComponent<UIStateToggleBtn>();
		
		PersistentAudioController audioCntrl = PersistentAudioController.Instance;
		initializeFilter();
	}
	
	public void Start(){
		modifyFilter();
		setInitialBtnPos();
	}
	
	private void setInitialBtnPos(){
		myToggleBtn.SetToggleState(currentStep);
	}
	
	//Initializes variables with current saved step;
    protected virtual void initializeFilter() {
    }

    //Modifies filter value based on some algorithm
    protected virtual void modifyFilter() {
        filterValue = GetValueForStep();
    }

    //Modifies the values of the audio FX and updates the button accordingly
    internal virtual void TapFilter()
    {
        // An off filter stays off on tap; the button is only reset to state 0.
        if (currentStep != 0)
        {
            if (currentStep < filterSteps)
            {
                currentStep++;
            }
            else
            {
                // Wraps from the last step to the first; step 0 is never reached by tapping.
                currentStep = 1;
            }
            increaseButtonVal();
            modifyFilter();
			StateController.SaveWorldRelativeFilterInPrefs(myFilterType, currentStep);
        }
        else
        {
            myToggleBtn.SetToggleState(0);
        }
    }
	
	private void increaseButtonVal(){
		myToggleBtn.SetToggleState(currentStep);
	}
	
    private float getRotateValue() {
        // Example with 5 steps: step 2 gives 130 - 2 * (260 / 5) = 26.
        return initialRotatePos - (currentStep * (rotateDist / filterSteps));
    }

    //Calculates the modified value for a given step in the filter.
    public float GetValueForStep()
    {
        // Linear map from step to value: step 1 gives min and step filterSteps gives max; with min
        // 0, max 1 and 5 steps, step 3 gives 0 + 2 * 0.25 = 0.5.
        return min + ((currentStep - 1) * ((max - min) / (filterSteps - 1)));
    }

	internal SequencerFilterChoice.AudioFilterEnum GetFilterType() {
		return this.myFilterType;
	}

	internal void SetFilterType(SequencerFilterChoice.AudioFilterEnum enumValue) {
		this.myFilterType = enumValue;
    }

	internal void SetFilterTypeRender(Renderer FilterTypeRender) {
		myFilterRender = FilterTypeRender;
		// Hides the filter's indicator while the filter is off.
		if(currentStep == 0){
			myFilterRender.enabled = false;
		}
	}

	internal void SetNewWorld(SequencerLevelCluster.ClusterEnum newWorld) {
		// Each world keeps its own saved step per filter type.
		currentStep = StateController.LoadWorldRelativeFilterFromPrefs(newWorld, myFilterType);
		myToggleBtn.SetToggleState(currentStep);
		
		if(currentStep == 0){
			myFilterRender.enabled = false;
		}else{
			myFilterRender.enabled = true;
		}
		
		modifyFilter();
	}
}
