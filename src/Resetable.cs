/*
 * Keeps a live copy of an inactive template object, and replaces it with a new copy whenever the
 * level-reset event fires.
 */
using UnityEngine;

public class Resetable : MonoBehaviour
{

    public GameObject Original;
    private GameObject clone;

    private void Awake()
    {
        // The template stays inactive so that only the clone is live. Each copy is made from the
        // inactive template and then activated.
        Original.SetActiveRecursively( false );
        instantiateCopy();
    }

    private void OnEnable()
    {
        KeyHandler.ResetLevelEvent += new KeyHandler.ResetLevelHandler(KeyHandler_ResetLevelEvent);
    }

    private void OnDisable()
    {
        // Delegate equality compares target and method, so this new delegate removes the one added
        // in OnEnable.
        KeyHandler.ResetLevelEvent -= new KeyHandler.ResetLevelHandler(KeyHandler_ResetLevelEvent);
    }

    private void KeyHandler_ResetLevelEvent()
    {
        instantiateCopy();
    }



    private void instantiateCopy()
    {
        Destroy( clone );
        clone = Instantiate( Original ) as GameObject;
        // Copying the template's name drops the "(Clone)" suffix that Unity adds.
        clone.name = Original.name;
        clone.SetActiveRecursively( true );
    }

}
