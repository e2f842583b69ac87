/*
 * Drives the level camera: it starts on the bird at a fixed z, then follows whichever monkey
 * KeyHandler reports as the current player. Each frame the target position is remapped from
 * PlayerBounds into CamBounds and eased toward, while the field of view follows the distance
 * between Marco and Lulu and the camera tilts to GameCamRotationX. Once LevelCompleteZoomIn runs,
 * following stops and the camera eases back to zero rotation and a narrow view left of the bird.
 */
using UnityEngine;

public class GameCam : MonoBehaviour
{
    private Camera myCam;
    public float CameraMoveSpeed = 4.0f;
    public Bounds CamBounds;
    public Bounds PlayerBounds;
    public int MinFOV;
    public int MaxFOV;
    /// <summary>
    /// Rects built from the Bounds in Start and used as the source and destination ranges of the
    /// remap in Update.
    /// </summary>
    private Rect playerRectBounds = new Rect();
    private Rect camRectBounds = new Rect();
    private GameObject target;
    /// <summary>
    /// Stays true until the first player change, holding the camera at its start pose.
    /// </summary>
    private bool lookingAtBird = true;
    private Vector3 camTargetPos;
    private Vector3 lerpedTargetPosition;
    private float OffsetZ;
    private MonkeyMarco marco;
    private MonkeyLulu lulu;
    public float MonkeyMinDist;
    public float MonkeyMaxDist;
    private bool haveBeenModified;
    private float lastWorkingZ;
    private bool gameOver = false;
    private Vector3 gameOverZoomPos;
    private float gameOverZoomTime;
    private Rect renderRectBounds;
    public float StartupZoomVal = 1.5f;
    public float GameCamRotationX;

    void Awake()
    {
        myCam = GetComponent<Camera>();
        marco = FindObjectOfType(typeof(MonkeyMarco)) as MonkeyMarco;
        lulu = FindObjectOfType(typeof(MonkeyLulu)) as MonkeyLulu;
        myCam.fov = BirdFOV;
        // A Bird must be in the scene; the camera starts at its x and y with z set to FixedZPos.
        target = (FindObjectOfType(typeof(Bird)) as Bird).gameObject;

        Vector3 temp =  target.transform.position;
        temp.z = FixedZPos;
        transform.position = temp;

        myCam.transform.localEulerAngles = new Vector3(0, 0, 0);
    }

    public float BirdFOV;
    public float FixedZPos;

    void OnEnable()
    {
        // Subscribed in OnEnable and removed in OnDisable, so a re-enabled camera follows again.
        KeyHandler.PlayerChangeEvent += KeyHandler_PlayerChangeEvent;
    }

    void OnDisable()
    {
        KeyHandler.PlayerChangeEvent -= KeyHandler_PlayerChangeEvent;
    }

    void KeyHandler_PlayerChangeEvent(MonkeyController monkeyTarget)
    {
        target = monkeyTarget.GetCamFocusObj();
        lookingAtBird = false;
    }

    void Start()
    {
        // Width and height take the extents, half the Bounds size, centered on the Bounds center:
        // center x 0 and extents x 10 give xMin -5 and xMax 5.
        playerRectBounds = new Rect(
            PlayerBounds.center.x - (PlayerBounds.extents.x / 2),
            PlayerBounds.center.y - (PlayerBounds.extents.y / 2),
            PlayerBounds.extents.x,
            PlayerBounds.extents.y);
        camRectBounds = new Rect(
            CamBounds.center.x - (CamBounds.extents.x / 2),
            CamBounds.center.y - (CamBounds.extents.y / 2),
            CamBounds.extents.x,
            CamBounds.extents.y);
    }

    public Camera GetCam()
    {
        return myCam;
    }

    void Update()
    {
        if (!gameOver)
        {
            if (lookingAtBird)
            {
            }
            else if (target)
            {
                camTargetPos = getFocusBetweenChars();
                camTargetPos.x = ExtensionMethods.Remap(camTargetPos.x, playerRectBounds.xMin, playerRectBounds.xMax, camRectBounds.xMin, camRectBounds.xMax);
                camTargetPos.y = ExtensionMethods.Remap(camTargetPos.y, playerRectBounds.yMin, playerRectBounds.yMax, camRectBounds.yMin, camRectBounds.yMax);
                lerpedTargetPosition = Vector3.Lerp(transform.position, camTargetPos, Time.deltaTime * CameraMoveSpeed);
                // Clamped to the MonkeyMinDist to MonkeyMaxDist range before the remap into MinFOV
                // to MaxFOV.
                float monkeyDistClamp = Mathf.Clamp(getCharDistance(), MonkeyMinDist, MonkeyMaxDist);
                // Widening is eased at StartupZoomVal, and the follow uses that rate too;
                // narrowing is applied at once.
                if (myCam.fov < ExtensionMethods.Remap(monkeyDistClamp, MonkeyMinDist, MonkeyMaxDist, MinFOV, MaxFOV))
                {
                    myCam.fov = Mathf.Lerp(myCam.fov, ExtensionMethods.Remap(monkeyDistClamp, MonkeyMinDist, MonkeyMaxDist, MinFOV, MaxFOV), Time.deltaTime * StartupZoomVal);
                    lerpedTargetPosition = Vector3.Lerp(transform.position, camTargetPos, Time.deltaTime * StartupZoomVal);
                }
                else
                {
                    myCam.fov = ExtensionMethods.Remap(monkeyDistClamp, MonkeyMinDist, MonkeyMaxDist, MinFOV, MaxFOV);
                }

                //Rotate camera on linear x axis
                if (myCam.transform.localEulerAngles.x < GameCamRotationX - 0.01f)
                {
                    myCam.transform.localEulerAngles = Vector3.Lerp(myCam.transform.localEulerAngles, new Vector3(GameCamRotationX, 0f, 0f), Time.deltaTime * CameraMoveSpeed);
                }
                else
                {
                    myCam.transform.localEulerAngles = new Vector3(GameCamRotationX, 0f, 0f);
                }
                transform.position = lerpedTargetPosition;
            }
        }
        else
        {
            // Dividing by gameOverZoomTime speeds the ease: ZoomTime 1 gives about 0.33 s, so each
            // frame covers three times deltaTime of the remaining way.
            myCam.transform.localEulerAngles = Vector3.Lerp(myCam.transform.localEulerAngles, new Vector3(0, 0, 0), Time.deltaTime / gameOverZoomTime);
            Vector3 temp = Vector3.Lerp(myCam.transform.position, gameOverZoomPos, Time.deltaTime / gameOverZoomTime);
            
            temp.z = FixedZPos;
            myCam.transform.position = temp;
            
            // Field of view eases toward 3 degrees for the close-up.
            myCam.fov = Mathf.Lerp(myCam.fov, 3, Time.deltaTime / gameOverZoomTime);
        }
    }

    private float getCharDistance()
    {
        return Vector3.Distance(marco.transform.position, lulu.transform.position);
    }

    private Vector3 getFocusBetweenChars()
    {
        // Uses the current target's x and y and keeps the camera's own z.
        Vector3 pos = target.transform.position;
        pos.z = myCam.transform.position.z;
        return pos;
    }

    private bool isOutsideBounds(Vector3 camTestLeft, Vector3 camTestRight)
    {
        if (camTestRight.x < Screen.width || camTestLeft.x > 0)
         {
             return true;
         }
         return false;
    }

    internal void LevelCompleteZoomIn(GameObject bird, MonkeyLulu lulu, float zoomTime)
    {
        gameOverZoomTime = zoomTime / 3;
        Vector3 offset = new Vector3(2, 0, 0);
        // The zoom aims 2 units left of the bird in x; Update holds z at FixedZPos.
        gameOverZoomPos = bird.transform.position - offset;
        gameOver = true;
    }
}
