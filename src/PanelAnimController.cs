/*
 * Switches in-game UI panels by name through a UIPanelManager, always bringing them in backwards.
 * It records which game panel is showing, so the toggle can move between playing and paused. The
 * toggle also tells the background controller to show or clear the pause tint. The first game
 * panel comes in one frame after Start begins.
 */
using UnityEngine;
using System.Collections;

public class PanelAnimController: MonoBehaviour {

	public enum GamePanelEnum{InGame, InPause, InGameWeb}
	public UIPanelManager MyPanelManager;
	public BackgroundController BgController;

	private GamePanelEnum currentPanel;

	private IEnumerator Start(){
		yield return null;
		BringIn(GamePanelEnum.InGame);
	}

	public void BringIn(SequencerLevelCluster.ClusterEnum panel){
		// This overload does not update currentPanel, so the toggle still acts on the last game
		// panel brought in.
		BringIn(panel.ToString());
	}

	public void BringIn(GamePanelEnum panel){
		BringIn(panel.ToString());
		currentPanel = panel;
	}

	private void BringIn(string panel){

		// The panel manager is looked up on first use when it was not assigned.
		if(MyPanelManager == null)
			MyPanelManager = FindObjectOfType(typeof(UIPanelManager)) as UIPanelManager;		

		MyPanelManager.BringIn(panel, UIPanelManager.MENU_DIRECTION.Backwards);
	}

	internal void Dismiss(UIPanelManager.MENU_DIRECTION direction)
	{
		MyPanelManager.Dismiss(direction);
	}

	internal GamePanelEnum GamePanelSwitch()
	{
		//if state is in game, switch to pause
		//if state is in game web, switch to pause
		if(currentPanel == GamePanelEnum.InGame || currentPanel == GamePanelEnum.InGameWeb)
		{
			currentPanel = GamePanelEnum.InPause;
			BringIn(currentPanel);
			BgController.Pause(true);
		}else
			//if stats is in pause switch to in game
			if(currentPanel == GamePanelEnum.InPause)
			{
				currentPanel = GamePanelEnum.InGame;
				BringIn(currentPanel);
				BgController.Pause(false);
			}

		// Returns the new panel: pause after either in-game panel, in-game after pause.
		return currentPanel;
	}
}
