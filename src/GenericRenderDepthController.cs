/*
 * On Awake, gives every material on each mapping's renderers that mapping's render-queue value,
 * which sets the order these objects draw in.
 */
using UnityEngine;

public class GenericRenderDepthController : MonoBehaviour {

    public ZMappingWithValue[] Mappings;

    public void Awake() {
        initializeRenderQueues();
    }

    private void initializeRenderQueues() {
        if( Mappings != null ) {
            for( int i = 0; i < Mappings.Length; i++ ) {
                for( int j = 0; j < Mappings[ i ].RenderObjects.Length; j++) {
                    if( Mappings[ i ].RenderObjects[ j ] != null ) {                       
                        // materials returns this renderer's own instances, so other renderers that
                        // share the material keep their queue.
                        foreach( Material mat in Mappings[ i ].RenderObjects[j].materials )
                        {
                            mat.renderQueue = Mappings[ i ].RenderDepth ;
                        }
                    }
                }
            }
        }
    }
}
