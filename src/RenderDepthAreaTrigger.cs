/*
 * Shifts the render queue of every material on a monkey while that monkey's character controller
 * is inside this trigger. DepthModifier is added on entry and subtracted on exit. AffectedMonkeys
 * counts each monkey once, so repeated enters don't stack and an exit without an enter changes
 * nothing.
 */
using UnityEngine;
using System.Collections.Generic;

public class RenderDepthAreaTrigger : MonoBehaviour
{

    public BoxCollider MyCollider;
    public int DepthModifier;

    public List<MonkeyController> AffectedMonkeys = new List<MonkeyController>();

    private void OnTriggerEnter(Collider cldr)
    {
        MonkeyController monkey = cldr.gameObject.GetComponent<MonkeyController>();
        // The exact-type check means only the CharacterController counts, so other colliders on
        // the same monkey don't trigger this.
        if (monkey != null && cldr.GetType() == typeof(CharacterController) && ! AffectedMonkeys.Contains(monkey) )
        {
            AffectedMonkeys.Add( monkey );
            addDepthModifier(cldr, DepthModifier);
        }
    }

    private void OnTriggerExit(Collider cldr)
    {
        MonkeyController monkey = cldr.gameObject.GetComponent<MonkeyController>();
        if( monkey != null && cldr.GetType() == typeof( CharacterController ) && AffectedMonkeys.Contains( monkey ) )
        {
            AffectedMonkeys.Remove( monkey );
            addDepthModifier( cldr, -DepthModifier );
        }
    }
    

    private void addDepthModifier( Collider cldr, int DepthModifier)
    {
        // Changes per-renderer material instances. A queue of 3000 with a modifier of 10 becomes
        // 3010 inside the area and 3000 again after leaving.
        Renderer[] myRenderers = cldr.gameObject.GetComponentsInChildren<Renderer>();
        foreach (Renderer render in myRenderers)
        {
            Material[] mats = render.materials;
            foreach (Material mat in mats)
            {
                mat.renderQueue += DepthModifier;
            }
        }
    }
}
