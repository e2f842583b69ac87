/*
 * In Awake, deactivates each of the four GUI objects whose Show flag is off. Objects whose flag is
 * set keep whatever active state they already had.
 */
using UnityEngine;

public class GUICamElementChoser : MonoBehaviour {

	public GameObject GuiHome;
	public GameObject GuiInfo;
	public GameObject GuiSound;
	public GameObject GuiSwitchScene;
	public bool ShowHome;
	public bool ShowInfo;
	public bool ShowSound;
	public bool ShowSwitchScene;

	// Use this for initialization
	void Awake () 
	{
		if (!ShowHome) 
		{
			GuiHome.active = false;
		}
		if (!ShowInfo) 
		{
			GuiInfo.active = false;
		}
		if (!ShowSound) 
		{
			GuiSound.active = false;
		}
		if (!ShowSwitchScene) 
		{
			GuiSwitchScene.active = false;
		}
		
	}
	
}
