using UnityEngine;

/// <summary>
/// Sits on the animated child; the clips' animation events call it, and it tells its listeners.
/// </summary>
public class AnimationEventController : MonoBehaviour
{
    public delegate void AnimationCollisionChangeHandler(bool isOn);
    public event AnimationCollisionChangeHandler AnimationCollisionChangeEvent;

    /// <summary>
    /// Animation event: the animated object can be touched again.
    /// </summary>
    public void CollisionOn()
    {
        changeCollision(true);
    }

    /// <summary>
    /// Animation event: the animated object can no longer be touched.
    /// </summary>
    public void CollisionOff()
    {
        changeCollision(false);
    }

    private void changeCollision(bool isOn)
    {
        if (AnimationCollisionChangeEvent != null)
        {
            AnimationCollisionChangeEvent(isOn);
        }
    }
}
