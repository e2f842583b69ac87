/*
 * Switches a list of wires on and off and plays OnSound when on. With AutomaticOff or AutomaticOn
 * set, each switch schedules the opposite one after OffTimer or OnTimer, so the box can cycle by
 * itself. Zap toggles the state after 0.4 s. Marco, when grounded on entry or after landing and
 * passing the sign test, is linked to this fuse and stunned, while Lulu gets a faulty press; Marco
 * leaving clears the link and walks him on.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class FuseBox : MonoBehaviour, iZapable 
{

	public Transform chargePrefab;
	public List<ElectricWire> Wires ;
	public bool IsInitiallyOn ;
	bool isOn;
	AudioSource MyAudioSource;
	public float OnTimer;
	public float OffTimer;
	public bool AutomaticOn = true;
	public bool AutomaticOff = true;
    public AudioClip OnSound;

	void Awake()
	{
		MyAudioSource = GetComponent<AudioSource> ();
	}

	public void Start () {
		if (IsInitiallyOn) 
		{
			TurnOn ();
		}
	}

	/// <summary>
	/// Cancels any pending grounded check, for either monkey, before clearing Marco's fuse link.
	/// </summary>
	void OnTriggerExit(Collider cldr)
	{
		StopCoroutine ("checkIfMonkeyGrounded");
		MonkeyMarco monkey = cldr.gameObject.GetComponent<MonkeyMarco>();
		if (monkey != null)
		{
			monkey.AffectingFuse = null;
			monkey.StartToWalk();
		}
	}
	
	void OnTriggerEnter(Collider cldr)
	{
		MonkeyLulu lulu = cldr.gameObject.GetComponent<MonkeyLulu> ();
		MonkeyMarco marco = cldr.gameObject.GetComponent<MonkeyMarco> ();
		if (marco != null)
		{
			if (marco.IsGrounded())
			{
                // This skips the stun when Marco is already linked to this fuse, so a repeated
                // entry does not restart it.
                if (marco.AffectingFuse!=this)
                {
				    marco.AffectingFuse = this;
				    marco.StartToStun();
                }
			}
			else
			{
				StartCoroutine("checkIfMonkeyGrounded", marco);
			}
		}
		else if (lulu != null)
		{
			if (lulu.IsGrounded())
			{
				lulu.FaultyButtonPressed();
			}
			else
			{
				StartCoroutine("checkIfMonkeyGrounded", lulu);
			}
		}
	}
	
	IEnumerator checkIfMonkeyGrounded(MonkeyController monkeyController)
	{
		while (!monkeyController.IsGrounded())
		{
			yield return new WaitForSeconds(.2f);
		}
		
		// Negative only when localScale.x and the box-to-monkey x direction have opposite signs;
		// only then does the monkey act.
		float dotProduct = Vector3.Dot(new Vector3(monkeyController.transform.localScale.x,0,0), (monkeyController.transform.position - transform.position).normalized);
		if (dotProduct < 0)
		{
            if (monkeyController.GetType() == typeof(MonkeyMarco))
            {
                MonkeyMarco marco = monkeyController as MonkeyMarco;
                if (marco.AffectingFuse!=this)
                {
   					marco.AffectingFuse = this;
					marco.StartToStun();
                }
                
                
            }
            else if (monkeyController.GetType() == typeof(MonkeyLulu))
            {
			    MonkeyLulu lulu = monkeyController as MonkeyLulu;
                lulu.FaultyButtonPressed();
                
            }
		}
	}

	void TurnOff()
	{
		// Both timers are stopped, so only the timer started below can be pending after a switch.
		StopCoroutine("waitToTurnOff");
		StopCoroutine("waitToTurnOn");
		isOn = false;
		turnOffSound ();
		foreach (ElectricWire w in Wires) 
		{
			if (w != null)
			{
				w.TurnOff();
			}
		}
		if (AutomaticOn) {
			StartCoroutine ("waitToTurnOn");
		}
	}

	void TurnOn()
	{
		StopCoroutine("waitToTurnOff");
		StopCoroutine("waitToTurnOn");
		isOn = true;
        setSoundAndPlay(OnSound);

		foreach (ElectricWire w in Wires) 
		{
			if (w != null)
			{
				w.TurnOn();
			}
			else
			{
				Debug.Log("WIRE NOT SET");
			}
		}
		if (AutomaticOff) {
			StartCoroutine ("waitToTurnOff");
		}
		
	}
	
	IEnumerator waitToTurnOn()
	{
		yield return new WaitForSeconds(OnTimer);
		// Acts only if nothing switched the box on during the wait.
		if (!isOn)
		{
			TurnOn();
		}
	}
	
	IEnumerator waitToTurnOff()
	{
		yield return new WaitForSeconds(OffTimer);
		if (isOn)
		{
			TurnOff();
		}
	}

    /// <summary>
    /// Each zap starts its own delayed toggle that is never stopped by name, so two zaps within 0.4
    /// s toggle twice.
    /// </summary>
    public void Zap(Vector3 zapperPos)
    {
        StartCoroutine(waitToFitAnim());
    }

    IEnumerator waitToFitAnim()
    {
        yield return new WaitForSeconds(.4f);
        if (!isOn)
        {
            TurnOn();
        }
        else
        {
            TurnOff();
        }
    }

    private void setSoundAndPlay(AudioClip soundToPlay)
    {
        MyAudioSource.clip = soundToPlay;
        MyAudioSource.Play();
    }
    private void turnOffSound()
    {
        MyAudioSource.Stop();
    }
}
