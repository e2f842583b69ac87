using UnityEngine;

public class TestDummyLevel : MonoBehaviour
{
	
	void OnGUI()
	{
		// Test button that returns to the sequencer screen. Despite its label, it does not mark
		// any level as completed.
		if (GUI.Button(new Rect(20, 20, 300, 50), "COMPLETE LEVEL AND RETURN"))
		{
			StateController.LoadNewScene(GameEnum.LevelEnum.Sequencer);
		}
	}
	
}
