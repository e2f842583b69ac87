/*
 * Places a pickup for one audio filter that Lulu collects by touching it. If StateController
 * already reports that filter as purchased, Awake destroys the object. Otherwise collecting
 * records it with StateController, spawns particles, plays the collected animation and destroys
 * the object once that clip's length has passed.
 */
using UnityEngine;
using System.Collections;

public class CollectableButton : MonoBehaviour {
    public SequencerFilterChoice.AudioFilterEnum Button;
    private Animation animset;
    public ParticleSystem Particles;
    private bool isCollected;

	void Awake () {
        // Checked in Awake, so animset stays unset on a button that is being destroyed.
        if (StateController.GetPurchaseState(Button))
        {
            Debug.Log("Destroy Button " + Button);
            Destroy(gameObject);
        }
        else
        {
            animset = GetComponent<Animation>();
        }	
	}

    private void OnTriggerEnter(Collider cldr)
    {
        MonkeyLulu ml = cldr.gameObject.GetComponent<MonkeyLulu>();
        // Other colliders entering the trigger are ignored; only a MonkeyLulu can collect.
        if (ml != null && !isCollected)
        {
            collect();
        }
    }

    private void collect()
    {
        Collider c = GetComponent<Collider>();
        // The collider goes at the frame's end; the flag keeps a second trigger before then from
        // collecting the button twice.
        isCollected = true;
        Destroy(c);
        Debug.Log("Collect " + Button); 
        Instantiate(Particles, transform.position, Quaternion.identity);
        StateController.CollectButton(Button);
        animset.Play("collected");
        StartCoroutine(waitToDestroy());
    }

    IEnumerator waitToDestroy()
    {
        Debug.Log("Wait to destroy " + animset["collected"].length);
        // Waits the clip's own length so the animation finishes before the object is removed.
        yield return new WaitForSeconds(animset["collected"].length);
        Debug.Log("HAVE WAITED");
        Destroy(gameObject);
    }
}
