/*
 * Draws editor gizmos for every box and sphere collider under this object. Solid colliders are
 * green and triggers are blue. Box triggers that also carry a RenderDepthAreaTrigger are yellow.
 */
using UnityEngine;

public class ShowAllChildColliders : MonoBehaviour
{

    private void OnDrawGizmos()
    {
        BoxCollider[] boxes = this.gameObject.GetComponentsInChildren<BoxCollider>();
        SphereCollider[] spheres = this.gameObject.GetComponentsInChildren<SphereCollider>();

        foreach (BoxCollider box in boxes)
        {
            if (!box.isTrigger)
            {
                Gizmos.color = Color.green;
            }
            else
            {
                Gizmos.color = Color.blue;
                RenderDepthAreaTrigger rda = box.gameObject.GetComponent<RenderDepthAreaTrigger>();
                if (rda != null)
                {
                    Gizmos.color = Color.yellow;
                }
            }
            // The cube is axis-aligned and sized by size times local scale, so a size of (2,1,1)
            // at scale (3,1,1) draws 6 wide. center is added without scaling.
            Gizmos.DrawWireCube(box.gameObject.transform.position + box.center, box.gameObject.transform.localScale.MultiplyWithVector( box.size ) );
        }

        foreach (SphereCollider sphere in spheres)
        {
            // The radius is scaled by the largest local-scale component, so 0.5 at scale (1,4,2)
            // gives 2.
            float val = getLargestVal( sphere.gameObject.transform.localScale );

            if (!sphere.isTrigger)
            {
                Gizmos.color = Color.green;
            }
            else
            {
                Gizmos.color = Color.blue;
            }
            Gizmos.DrawWireSphere(sphere.gameObject.transform.position + sphere.center, sphere.radius * val );
        }
    }

    /// <summary>
    /// Returns the largest of x, y and z, keeping the first one when two are equal.
    /// </summary>
    private float getLargestVal( Vector3 valueVector )
    {
        float[] values = new float[ 3 ];
        values[0] = valueVector.x;
        values[ 1 ] = valueVector.y;
        values[ 2 ] = valueVector.z; 
        int index = 0;
        for( int i = 0; i < values.Length; i++ )
        {
            if (values[i] > values[index])
            {
                index = i;
            }
        }

        return values[ index ] ;
    }

}
