/*
 * On Awake, puts every material instance of this renderer in the RenderDepth queue, 3000 by
 * default.
 */
using UnityEngine;

public class SetRenderDepth : MonoBehaviour {

    public int RenderDepth = 3000;

	private void Awake () {
        foreach( Material mat in renderer.materials )
        {
            mat.renderQueue = RenderDepth;
        }
	}
}
