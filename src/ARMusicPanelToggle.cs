/*
 * Toggles the panel manager: brings in panel 0 when no panel is current, and otherwise dismisses
 * the current panel.
 */
using UnityEngine;

public class ARMusicPanelToggle : MonoBehaviour {
    
    public UIPanelManager MyPanelManager;

    private void Toggle() {
        if (MyPanelManager.CurrentPanel == null)
        {
            MyPanelManager.BringIn( 0 );
        }
        else
        {            
            MyPanelManager.Dismiss();
        }
    }
}
