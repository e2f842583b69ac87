using UnityEngine;

public class TestDummyLevel : MonoBehaviour
{
	
	void OnGUI()
	{
		// Test button that completes the current level and returns to the sequencer screen.
		if (GUI.Button(new Rect(20, 20, 300, 50), "COMPLETE LEVEL AND RETURN"))
		{
			StateController.CompleteLevel(StateController.GetLevelName(), true);
			StateController.LoadNewScene(GameEnum.LevelEnum.Sequencer);
		}
	}
	
}
