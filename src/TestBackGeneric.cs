/*
 * Test button that loads the scene named in SceneToLoad.
 */
using UnityEngine;

public class TestBackGeneric : MonoBehaviour
{
    public string SceneToLoad;

    void OnGUI()
    {
		// Integer maths: on 800x600 the button is at 200, 240 with size 400 by 60, centred
		// horizontally.
		if (GUI.Button(new Rect((Screen.width/2) - (Screen.width/4) , (Screen.height/2)-(Screen.height/10), (Screen.width/2), (Screen.height/10)), "BACK TO MENU"))
        {
			Application.LoadLevel(SceneToLoad);
        }
    }
}
