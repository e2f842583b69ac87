/*
 * When a collider carrying MonkeyLulu enters this trigger, marks the current level complete in
 * StateController and loads the Sequencer scene.
 */
using UnityEngine;

public class LevelCompleter : MonoBehaviour
{
    private void OnTriggerEnter(Collider cldr)
    {
        var lulu = cldr.gameObject.GetComponent<MonkeyLulu>();
        if (lulu != null)
        {
            completeLevel();
        }
    }

    private void completeLevel()
    {
        GameEnum.LevelEnum currentLevel = StateController.GetLevelName();
        Debug.Log("Current level " + currentLevel);
        StateController.CompleteLevel(currentLevel, true);
        StateController.LoadNewScene(GameEnum.LevelEnum.Sequencer);
    }
}
