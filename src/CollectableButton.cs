using UnityEngine;
using System.Collections;

/// <summary>
/// An unlock pickup. It is removed at load if already purchased; otherwise Lulu collects it on
/// touch.
/// </summary>
public class CollectableButton : MonoBehaviour {
    public SequencerFilterChoice.AudioFilterEnum Button;
    private Animation animset;
    public ParticleSystem Particles;

	void Awake () {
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
        if (ml != null)
        {
            collect();
        }
    }

    private void collect()
    {
        Collider c = GetComponent<Collider>();
        // Removing the collider first keeps a second trigger from collecting the button twice
        // while the animation plays.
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
        // Destroys the object only after the "collected" clip has played to its end.
        yield return new WaitForSeconds(animset["collected"].length);
        Debug.Log("HAVE WAITED");
        Destroy(gameObject);
    }
}
