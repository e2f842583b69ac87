// Stand-ins for the camera image effects and MeshMorpher (not those plug-ins): plain behaviours
// with the members the scripts use; nothing is drawn or morphed.
using UnityEngine;

public class BloomAndLensFlares : MonoBehaviour { }
public class ColorCorrectionCurves : MonoBehaviour { }
public class ContrastStretchEffect : MonoBehaviour { }

public class MeshMorpher : MonoBehaviour
{
    public bool m_AnimateAutomatically;
    public float time;
}
