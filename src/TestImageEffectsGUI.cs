/*
 * Test buttons that switch three camera image effects on and off. Each label shows the effect's
 * current enabled state, and a click flips it.
 */
using UnityEngine;

public class TestImageEffectsGUI : MonoBehaviour
{

	/// <summary>
	/// All three must be assigned in the inspector, since OnGUI reads them every frame.
	/// </summary>
	public BloomAndLensFlares BloomAndLens;
	public ColorCorrectionCurves ColorCorrection;
	public ContrastStretchEffect ContrastStretch;
	
	void OnGUI()
	{
		if(GUI.Button(new Rect(10, 350, 150, 50), "Bloom:" + BloomAndLens.enabled))
		{
			BloomAndLens.enabled = !BloomAndLens.enabled;
		}
		if(GUI.Button(new Rect(170, 350, 150, 50), "ColorCorrect:" + ColorCorrection.enabled))
		{
			ColorCorrection.enabled = !ColorCorrection.enabled;
		}
		if(GUI.Button(new Rect(330, 350, 150, 50), "ContrastStretch:" + ContrastStretch.enabled))
		{
			ContrastStretch.enabled = !ContrastStretch.enabled;
		}
	}
	
}
