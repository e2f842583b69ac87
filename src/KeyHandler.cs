/*
 * Turns player input into actions for whichever of the two monkeys is selected. On-screen buttons
 * (through input delegates), keyboard keys and mouse clicks on a monkey all lead to the Btn
 * methods. Most of those act only while acceptInput is true. That flag is set true TimeToInitPlay
 * seconds after Start, and the monkey control event and pause can change it later. A held
 * direction button keeps a coroutine calling Move every frame until its flag clears. Switching
 * characters raises the static PlayerChangeEvent. Restarting unpauses the game, resets both
 * monkeys and raises ResetLevelEvent.
 */
using System.Collections;
using UnityEngine;

public class KeyHandler : MonoBehaviour
{
    Camera gameCam;

    public UIStateToggleBtn CharToggleBtn;

    /// <summary>
    /// Only ever assigned Lulu or Marco; Awake starts it at Marco.
    /// </summary>
    MonkeyController currentCharacter;
    MonkeyController Lulu;
    MonkeyController Marco;

    public UIActionBtn Left;
    public UIActionBtn Right;
    public UIActionBtn Jump;

    public float jumpSpeed;
    public float gravity;

    #region Input Delegates

    /// <summary>
    /// Only PRESS is handled, so one tap gives one jump no matter how long the finger stays down.
    /// </summary>
    private void GameInputJumpDelegate(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
        {
            BtnPressedJump();
        }
    }

    private void GameInputLeftDelegate(ref POINTER_INFO ptr)
    {
        // A pointer that is inactive or over no collider stops both directions.
        if (!ptr.active || ptr.hitInfo.collider == null)
        {
            movingRight = false;
            movingLeft = false;
        }
        else if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
        {
            movingRight = false;
            movingLeft = true;
            // Each PRESS or DRAG frame starts the move again by name after stopping the one
            // before, so one coroutine moves the monkey until the flag clears.
            StopCoroutine("moveLeftRoutine");
            StartCoroutine("moveLeftRoutine");
        }
        else if (ptr.evt == POINTER_INFO.INPUT_EVENT.MOVE_OFF ||
            ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE ||
            ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE_OFF)
        {
            // The flag is cleared here; the running coroutine then ends at its next loop check.
            movingLeft = false;
        }
        else if (ptr.evt == POINTER_INFO.INPUT_EVENT.DRAG ||
                ptr.evt == POINTER_INFO.INPUT_EVENT.NO_CHANGE)
        {
            // During a drag the finger can slide onto the other button. Leaving Left clears left,
            // and reaching Right starts right instead, so the direction changes without lifting.
            if (ptr.hitInfo.collider != Left.collider || !ptr.active)
            {
                movingLeft = false;
            }

            if (ptr.hitInfo.collider == Right.collider && ptr.active)
            {
                movingRight = true;
                movingLeft = false;

                StopCoroutine("moveRightRoutine");
                StartCoroutine("moveRightRoutine");
            }
            else if (ptr.hitInfo.collider == Left.collider && ptr.active)
            {
                movingRight = false;
                movingLeft = true;

                StopCoroutine("moveLeftRoutine");
                StartCoroutine("moveLeftRoutine");
            }
        }
    }

    private void GameInputRightDelegate(ref POINTER_INFO ptr)
    {
        if (!ptr.active || ptr.hitInfo.collider == null)
        {
            movingRight = false;
            movingLeft = false;
        }
        else if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
        {
            movingLeft = false;
            movingRight = true;
            StopCoroutine("moveRightRoutine");
            StartCoroutine("moveRightRoutine");
        }
        else if (ptr.evt == POINTER_INFO.INPUT_EVENT.MOVE_OFF ||
            ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE ||
            ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE_OFF)
        {
            movingRight = false;
        }
        else if (ptr.evt == POINTER_INFO.INPUT_EVENT.DRAG ||
                ptr.evt == POINTER_INFO.INPUT_EVENT.NO_CHANGE)
        {
            // The same slide handling as the left delegate, mirrored: whichever button the finger
            // is over takes the direction.
            if (ptr.hitInfo.collider == Left.collider && ptr.active)
            {
                movingLeft = true;
                movingRight = false;

                StopCoroutine("moveLeftRoutine");
                StartCoroutine("moveLeftRoutine");
            }
            else if (ptr.hitInfo.collider == Right.collider && ptr.active)
            {
                movingLeft = false;
                movingRight = true;

                StopCoroutine("moveRightRoutine");
                StartCoroutine("moveRightRoutine");
            }
        }
        else
        {
            // Events not handled above are only logged.
            Debug.Log(ptr.evt);
        }
    }
    #endregion

    bool movingLeft;
    bool movingRight;

    /// <summary>
    /// Started and stopped by name so StopCoroutine can find it. It calls BtnPressedLeft once per
    /// frame until movingLeft is cleared.
    /// </summary>
    private IEnumerator moveLeftRoutine()
    {
        while (movingLeft)
        {
            BtnPressedLeft();
            yield return null;
        }
    }

    private IEnumerator moveRightRoutine()
    {
        while (movingRight)
        {
            BtnPressedRight();
            yield return null;
        }
    }

    public void Awake()
    {
        // Clears any 0 time scale left by BtnPressedPause so the scene runs.
        Time.timeScale = 1;
        var gc = FindObjectOfType(typeof(GameCam)) as GameCam;
        gameCam = gc.GetComponent<Camera>();

        Lulu = FindObjectOfType(typeof(MonkeyLulu)) as MonkeyLulu;
        Marco = FindObjectOfType(typeof(MonkeyMarco)) as MonkeyMarco;

        currentCharacter = Marco;
    }

    public void Start()
    {
        // The event is static and would keep calling this handler after it is gone, so OnDestroy
        // unsubscribes it.
        MonkeyController.MonkeyControlEvent += MonkeyController_MonkeyControlEvent;

        Jump.AddInputDelegate(GameInputJumpDelegate);
        Left.AddInputDelegate(GameInputLeftDelegate);
        Right.AddInputDelegate(GameInputRightDelegate);

        // Exactly one monkey starts with focus, the current character.
        if (currentCharacter == Lulu)
        {
            Lulu.Focus(true);
            Marco.Focus(false);
        }
        else
        {
            Lulu.Focus(false);
            Marco.Focus(true);
        }

        StartCoroutine(waitToChoosePlayer());
    }

    void OnDestroy()
    {
        MonkeyController.MonkeyControlEvent -= MonkeyController_MonkeyControlEvent;
    }



    public float TimeToInitPlay;
    bool acceptInput;
    void MonkeyController_MonkeyControlEvent(bool _acceptInput)
    {
        acceptInput = _acceptInput;
    }

    /// <summary>
    /// Until this delay passes, acceptInput stays false unless the control event sets it.
    /// Afterwards the first PlayerChangeEvent announces the starting character.
    /// </summary>
    IEnumerator waitToChoosePlayer()
    {
        yield return new WaitForSeconds(TimeToInitPlay);
        acceptInput = true;

        #region OPEN
        PlayerChangeEvent(currentCharacter);

        #endregion
    }

    public delegate void PlayerChangeHandler(MonkeyController target);
    public static event PlayerChangeHandler PlayerChangeEvent;

    public delegate void ResetLevelHandler();
    public static event ResetLevelHandler ResetLevelEvent;

    /// <summary>
    /// Focus moves Marco to Lulu (toggle state 1) or Lulu to Marco (state 0). The change event is
    /// raised before the new character receives focus.
    /// </summary>
    private void switchPlayer()
    {
        currentCharacter.Focus(false);
        if(currentCharacter == Marco)
        { 
            currentCharacter = Lulu;
            CharToggleBtn.SetState(1);
        }
        else
        {
            currentCharacter = Marco;
            CharToggleBtn.SetState(0);
        }


        PlayerChangeEvent(currentCharacter);

        currentCharacter.Focus(true);
    }

    private void addGravity()
    {
    }


    void Update()
    {
        checkEditorInput();
        checkMonkeyPress();
    }

    private void checkMonkeyPress()
    {
        // GetMouseButton is true on every frame the button is held, so this raycast repeats.
        // choosePlayer ignores the monkey already selected, so holding on one does not flip back
        // and forth.
        if (Input.GetMouseButton(0))
        {
            RaycastHit hitInfo;
            var hit = Physics.Raycast(gameCam.ScreenPointToRay(Input.mousePosition), out hitInfo);

            if (hit)
            {
                var monkey = hitInfo.collider.gameObject.GetComponent<MonkeyController>();
                if (monkey != null)
                {
                    // Any MonkeyController that is not exactly a MonkeyLulu selects Marco.
                    if (monkey.GetType() == typeof(MonkeyLulu))
                    {
                        choosePlayer(Lulu);
                    }
                    else
                    {
                        choosePlayer(Marco);
                    }
                }
            }
        }
    }

    private void choosePlayer(MonkeyController monkey)
    {
        if (currentCharacter == monkey)
        {
            //Do Nothing,already selected
        }
        else
        {
            BtnSwitchChar();
        }
    }
    


    /// <summary>
    /// Space, Up and P act once per press. Left and Right use GetKey, moving every frame they are
    /// held, like the touch coroutines.
    /// </summary>
    private void checkEditorInput()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            BtnSwitchChar();
        }

        if (Input.GetKeyDown(KeyCode.UpArrow))
        {
            BtnPressedJump();
        }

        if (Input.GetKey(KeyCode.LeftArrow))
        {
            BtnPressedLeft();
        }

        if (Input.GetKey(KeyCode.RightArrow))
        {
            BtnPressedRight();
        }

        // GetKeyDown, so a held R restarts once.
        if (Input.GetKeyDown(KeyCode.R))
        {
            BtnPressedRestart();
        }

        if (Input.GetKeyDown(KeyCode.P))
        {
            BtnPressedPause();
        }
    }

    #region Buttons   
    /// <summary>
    /// Each call is one step of Move(-1); holding a button or key repeats it once per frame.
    /// </summary>
    public void BtnPressedLeft()
    {
        if (acceptInput)
        {
            currentCharacter.Move(-1);
        }
    }

    public void BtnPressedRight()
    {
        if (acceptInput)
        {
            currentCharacter.Move(1);
        }
    }

    public void BtnSwitchChar()
    {
        if (acceptInput)
        {
            switchPlayer();
        }
    }

    public void BtnPressedJump()
    {
        if (acceptInput)
        {
            currentCharacter.jump();
        }
    }

    /// <summary>
    /// GamePanelSwitch returns the panel now shown. Input is accepted unless that panel is InPause.
    /// The time scale flips separately between 0 and 1. Example: while running, switching to
    /// InPause gives acceptInput false and timeScale 0.
    /// </summary>
    public void BtnPressedPause()
    {
        PanelAnimController pc = FindObjectOfType(typeof(PanelAnimController)) as PanelAnimController;
        var pan = pc.GamePanelSwitch();
        if (pan != PanelAnimController.GamePanelEnum.InPause)
        {
            acceptInput = true;
        }
        else
        {
            acceptInput = false;
        }

        if (Time.timeScale > 0)
        {
            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = 1;
        }
    }

    /// <summary>
    /// If paused, the game is unpaused first. BeginRestart waits with WaitForSeconds, which uses
    /// scaled time and would not elapse at a time scale of 0.
    /// </summary>
    public void BtnPressedRestart()
    {
        if (Time.timeScale == 0)
        {
            BtnPressedPause();
        }

        PanelAnimController pc = FindObjectOfType(typeof(PanelAnimController)) as PanelAnimController;
        pc.BringIn(PanelAnimController.GamePanelEnum.InGame);

        // The coroutine runs up to its first yield at once, so both monkeys are displaced before
        // the Reset calls and ResetLevelEvent below. About one frame later the event fires again;
        // after another, both monkeys reset again.
        StartCoroutine(BeginRestart());
        Marco.Reset();
        Lulu.Reset();

        ResetLevelEvent();
    }

    IEnumerator BeginRestart()
    {
        Marco.MomentarilyDisplace();
        Lulu.MomentarilyDisplace();

        //DELEGATE WAIT
        yield return new WaitForSeconds(Time.deltaTime);
        ResetLevelEvent();

        yield return new WaitForSeconds(Time.deltaTime);

        Marco.Reset();
        Lulu.Reset();
    }

    /// <summary>
    /// Only this component is destroyed, which ends Update polling; OnDestroy then drops the
    /// control event subscription.
    /// </summary>
    internal void RemoveAllInput()
    {
        Destroy(this);
    }
    #endregion
}
