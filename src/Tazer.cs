/*
 * Looks up a FuseBox on each collider that enters this trigger.
 */
using UnityEngine;

public class Tazer : MonoBehaviour {

    private void OnTriggerEnter(Collider other)
    {
        FuseBox fb = other.GetComponent<FuseBox>();
        if (fb != null)
        {
        }
    }
}
