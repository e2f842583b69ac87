using UnityEngine;

public class SequencerCamModifier : MonoBehaviour
{

    [HideInInspector]
    public Bounds CamBounds;

    public Transform DepthTransform;

    public Camera MainCam;
    public Camera LevelCam;

    private void Awake()
    {
        float ratio = (float)Screen.width / Screen.height;
        modifyCamValue( MainCam, ratio );
        modifyCamValue( LevelCam, ratio );
    }

    private void modifyCamValue( Camera cam, float ratio )
    {
        // The size is half the visible height, so 32 units wide (extents.x 16) at 16:9 gives
        // 16 / 1.78 = 9. CamBounds must hold its value when Awake runs.
        cam.orthographicSize = CamBounds.extents.x / ratio;
    }

}
