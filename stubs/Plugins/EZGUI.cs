// Stand-in for the EZ GUI plug-in (not the plug-in): its controls keep their state and hand the
// host's pointer events on; nothing is drawn. Called members only.
using System;
using System.Collections.Generic;
using UnityEngine;

public struct POINTER_INFO
{
    public enum INPUT_EVENT { NO_CHANGE, PRESS, RELEASE, TAP, MOVE, MOVE_OFF, RELEASE_OFF, DRAG }
    public INPUT_EVENT evt;
    public bool active;
    public RaycastHit hitInfo;
}

public delegate void EZInputDelegate(ref POINTER_INFO ptr);

public class UIActionBtn : MonoBehaviour
{
    EZInputDelegate inputDelegate;
    public void AddInputDelegate(EZInputDelegate del) { inputDelegate += del; }
    /// <summary>The host hands the button a pointer event; its input delegates get it.</summary>
    public void OnInput(ref POINTER_INFO ptr)
    {
        if (inputDelegate != null) inputDelegate(ref ptr);
    }
}

public class UIStateToggleBtn : MonoBehaviour
{
    public int StateNum;
    public int ToggleState;
    public bool controlIsEnabled = true;
    public void SetState(int s) { StateNum = s; }
    public void SetToggleState(int s) { ToggleState = s; }
}

/// <summary>A sprite with named animations; it remembers which one plays and how.</summary>
public class PackedSprite : MonoBehaviour
{
    public string[] animations = new string[0];
    public string CurrentAnim;
    public bool Reversed;
    bool animating;

    public bool IsAnimating() { return animating; }
    public void PlayAnim(string name) { play(name, false); }
    public void PlayAnim(int index) { if (index >= 0 && index < animations.Length) play(animations[index], false); }
    public void PlayAnimInReverse(string name) { play(name, true); }
    public void StopAnim() { animating = false; }
    public void RevertToStatic() { animating = false; CurrentAnim = null; }

    void play(string name, bool reversed)
    {
        if (Array.IndexOf(animations, name) < 0) throw new ArgumentException("No animation " + name + " on " + this.name);
        CurrentAnim = name;
        Reversed = reversed;
        animating = true;
    }
}

/// <summary>A panel that a UIPanelManager brings in and dismisses.</summary>
public class UIPanel : MonoBehaviour { }

/// <summary>Keeps which of its child panels is in; panels are found by index and by name.</summary>
public class UIPanelManager : MonoBehaviour
{
    public enum MENU_DIRECTION { Auto, Forwards, Backwards, RIGHT }
    UIPanel current;

    public UIPanel CurrentPanel { get { return current; } }
    public void BringIn(int index) { current = GetComponentsInChildren<UIPanel>()[index]; }
    public void BringIn(string panelName, MENU_DIRECTION direction)
    {
        foreach (UIPanel p in GetComponentsInChildren<UIPanel>())
            if (p.name == panelName) { current = p; return; }
        Debug.Log("No panel named " + panelName);
    }
    public void Dismiss() { current = null; }
    public void Dismiss(MENU_DIRECTION direction) { current = null; }
}

/// <summary>Places its object on screen through ScreenPosToWorldPos at Start.</summary>
public class EZScreenPlacement : MonoBehaviour
{
    public enum HORIZONTAL_ALIGN { None, Left, Right, CenterHorizontal, RelativePercent }
    public enum VERTICAL_ALIGN { None, Top, Bottom, CenterVertical, RelativePercent }

    [Serializable]
    public class RelativeTo
    {
        public HORIZONTAL_ALIGN horizontal;
        public VERTICAL_ALIGN vertical;
    }

    public Camera renderCamera;
    public Vector3 screenPos;
    public RelativeTo relativeTo = new RelativeTo();
    public Transform relativeObject;
    public bool alwaysRecursive;
    protected bool m_started;
    protected Vector2 screenSize;

    public void Start()
    {
        m_started = true;
        screenSize = new Vector2(Screen.width, Screen.height);
        if (renderCamera == null) renderCamera = Camera.main;
        PositionOnScreen();
    }

    public virtual Vector3 ScreenPosToWorldPos(Vector3 screenPos) { return renderCamera.ScreenToWorldPoint(screenPos); }

    public void PositionOnScreen() { transform.position = ScreenPosToWorldPos(screenPos); }

    public void PositionOnScreenRecursively()
    {
        foreach (EZScreenPlacement p in GetComponentsInChildren<EZScreenPlacement>()) p.PositionOnScreen();
    }
}
