// Stand-in for the iTween plug-in (not the plug-in): MoveTo and RotateTo move the object evenly over
// the given time (the ease type is not applied), then send "oncomplete" to it, or to
// "oncompletetarget" when given. Called members only.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeInQuad, easeOutQuad, easeInOutQuad, easeInOutSine, easeInOutExpo }

    Vector3 from, to;
    float duration, elapsed;
    bool rotating;
    string onComplete;
    GameObject onCompleteTarget;

    public static void MoveTo(GameObject target, Hashtable args)
    {
        start(target, (Vector3)args["position"], (float)args["time"], false, args["oncomplete"] as string).onCompleteTarget = args["oncompletetarget"] as GameObject;
    }

    public static void RotateTo(GameObject target, Vector3 rotation, float time)
    {
        start(target, rotation, time, true, null);
    }

    static iTween start(GameObject target, Vector3 to, float time, bool rotating, string onComplete)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.rotating = rotating;
        tween.from = rotating ? target.transform.eulerAngles : target.transform.position;
        tween.to = to;
        tween.duration = time;
        tween.onComplete = onComplete;
        return tween;
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        float k = duration <= 0 ? 1 : Mathf.Clamp01(elapsed / duration);
        if (rotating) transform.eulerAngles = Vector3.Lerp(from, to, k);
        else transform.position = Vector3.Lerp(from, to, k);
        if (k < 1) return;
        Destroy(this);
        if (onComplete != null) (onCompleteTarget != null ? onCompleteTarget : gameObject).SendMessage(onComplete);
    }
}
