/*
 * Makes an interactable that, when exploded, destroys destructible interactables within
 * ExplodeDistance, pushes movable ones away from its position, and then destroys itself with an
 * explosion effect.
 */
using UnityEngine;

public class Explosives : Interactable
{
    public ParticleSystem ExplosionParticles;
    [HideInInspector]
    public float ExplodeDistance = 3;

    internal void Explode()
    {
        Collider[] cldrs = Physics.OverlapSphere(gameObject.transform.position, ExplodeDistance);
        foreach(Collider cldr in cldrs)
        {
            Interactable i = cldr.GetComponent<Interactable>();
            if (i != null)
            {
                // Destruction wins: an object that is both destructible and movable is only
                // destroyed.
                if (i.IsDestructable)
                {
                    i.InitiateDestruction();
                }
                else if (i.IsMoveable)
                {
                    i.InitiateExplosionForce(transform.position);
                }
            }
        }
        // Runs after the loop, so it also covers this object if its own collider lies in the
        // sphere.
        InitiateDestruction();
    }

    public override void InitiateDestruction()
    {
        Instantiate(ExplosionParticles, transform.position, ExplosionParticles.transform.rotation);
        base.InitiateDestruction();
    }
}
