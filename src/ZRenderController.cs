/*
 * Shows the renderers mapped to the current local z position. Z is scaled by 100 and rounded, and
 * only mappings whose ZValue equals that result stay enabled. Update re-applies this only when the
 * rounded value changes. Run can pause it by hiding every mapped renderer, or resume it by
 * re-applying.
 */
using UnityEngine;
using System;

[Serializable]
public class ZMapping {
    [SerializeField]
    public Renderer[] RenderObjects;
}
[Serializable]
public class ZMappingWithValue {
    [SerializeField]
    public Renderer[] RenderObjects;
    [SerializeField]
    public int RenderDepth;
}

[System.Serializable]
public class ZRenderController : MonoBehaviour {

    [SerializeField]
    public ZMap[] Mappings;

    int lastZPos;
    bool isActive = true;
    Transform myTransform;
    
	// Use this for initialization
	void Start () {
        myTransform = transform;
	    lastZPos = getZ ();
        swapRenderers();
	}
	
	// Update is called once per frame
	void Update () {
        if (isActive) {
            if (lastZPos != getZ()) {
                lastZPos = getZ();
                swapRenderers();
            }
        }
	}

    void hideAll() {
        for (var i = 0; i < Mappings.Length; i++) {
            setActive(Mappings[i].RenderPiece, false);
        }
    }
    void swapRenderers() {
        for (var i = 0; i < Mappings.Length; i++) {
            // Several mappings may share a ZValue and all show; if none matches, every mapped
            // renderer is hidden.
            if (Mappings[i].ZValue == lastZPos) {
                setActive(Mappings[i].RenderPiece, true);
            } else {
                setActive(Mappings[i].RenderPiece, false);
            }
        }
    }

    int getZ() {
        // For example, local z 0.5 gives 50 and 0.504 also gives 50, so that move swaps nothing.
        return Mathf.RoundToInt (myTransform.localPosition.z * 100);
    }
    void setActive(Renderer renderer, bool shouldRender) {
       renderer.enabled = shouldRender;
    }

    /// <summary>
    /// Resuming re-applies with the last stored z, and Update then picks up any change made while
    /// paused.
    /// </summary>
    internal void Run(bool shouldShow) {
        isActive = shouldShow;
        if (shouldShow == false) {
            hideAll();
        } else {
            swapRenderers();
        }
    }
}

[Serializable]
public class ZMap {
    [SerializeField]
    public int ZValue;
    [SerializeField]
    public Renderer RenderPiece;
}
