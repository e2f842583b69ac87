using System.Collections;
using UnityEngine;

/// <summary>
/// Lulu, the small monkey: she catches the bird, crawls through low passages, calls elevators and
/// can be carried by Marco.
/// </summary>
public class MonkeyLulu : MonkeyController
{
    [HideInInspector]
    public bool isCrawling;
    [HideInInspector]
    public bool isClimbing;

    public float ClimbTime = .2f;

    private bool isCarried;
    private float standingHeight;
    private Vector3 standingCenter;

    public override void Awake()
    {
        base.Awake();
        standingHeight = characterController.height;
        standingCenter = characterController.center;
    }

    /// <summary>
    /// Standing on something and not moving along it this frame.
    /// </summary>
    public bool IsStationary()
    {
        return IsGrounded() && Mathf.Abs(lastMovement.x) < 0.001f;
    }

    public void CatchBird(Bird bird)
    {
        FaceDirection(bird.transform.position.x < transform.position.x ? -1 : 1);
        animController.CatchBird();
    }

    /// <summary>
    /// Crawling halves her height, keeping her feet where they are.
    /// </summary>
    public void StartCrawling(CrawlArea area)
    {
        isCrawling = true;
        characterController.height = standingHeight * .5f;
        characterController.center = standingCenter + Vector3.down * standingHeight * .25f;
        animController.Crawl();
    }

    public void StopCrawling(CrawlArea area)
    {
        isCrawling = false;
        characterController.height = standingHeight;
        characterController.center = standingCenter;
        animController.Idle();
    }

    public void CallElevator()
    {
        animController.PushButton();
    }

    /// <summary>
    /// Lets go of an object she rides before it is destroyed.
    /// </summary>
    public void ReleaseIfParented(Interactable interactable)
    {
        if (transform.parent == interactable.transform)
        {
            Detach();
        }
    }

    public bool isCurrentlyClimbing()
    {
        return isClimbing;
    }

    public bool IsCarried()
    {
        return isCarried;
    }

    /// <summary>
    /// Climbs onto Marco's ClimbPos and rides there.
    /// </summary>
    public void GetCarried()
    {
        MonkeyMarco marco = FindObjectOfType(typeof(MonkeyMarco)) as MonkeyMarco;
        isCarried = true;
        restParent = marco.ClimbPos;
        transform.parent = restParent;
        StartCoroutine(climb());
    }

    IEnumerator climb()
    {
        isClimbing = true;
        Vector3 from = transform.localPosition;
        for (float t = 0; t < ClimbTime; t += Time.deltaTime)
        {
            transform.localPosition = Vector3.Lerp(from, Vector3.zero, t / ClimbTime);
            yield return null;
        }
        transform.localPosition = Vector3.zero;
        isClimbing = false;
    }

    public void NoLongerCarried()
    {
        isCarried = false;
        restParent = startParent;
        transform.parent = restParent;
    }

    public void PlayRejectMarcoAnim()
    {
        animController.RejectMarco();
    }
}
