/*
 * Test button, drawn with immediate-mode GUI, that loads the MainTEST level through
 * StateController.
 */
using UnityEngine;

public class TestBackGUI : MonoBehaviour {

    void OnGUI()
    {
        if (GUI.Button(new Rect(50, 50, 200, 50), "BACK"))
        {
            StateController.LoadNewScene(GameEnum.LevelEnum.MainTEST);
        }
    }
}
