/*
 * Plays a random explosion sound when spawned. It destroys its object once the particle system is
 * no longer alive or, when there is an AudioSource, two seconds after start, whichever comes
 * first.
 */
using UnityEngine;
using System.Collections;

public class ParticleSystemDestroyer : MonoBehaviour {

    public AudioClip[] ExplosionSounds;

    private AudioSource myAudioSource;
    private ParticleSystem myParticleSystem;

    private void Awake()
    {
        myAudioSource = GetComponent<AudioSource>();
        myParticleSystem = GetComponent<ParticleSystem>();
    }

    void Start()
    {
        if (myAudioSource != null)
        {
            myAudioSource.clip = getRandom( ExplosionSounds );
            myAudioSource.Play();
            StartCoroutine( WaitToDestroy() );
        }
    }

    IEnumerator WaitToDestroy() {
        yield return new WaitForSeconds( 2 );
        Destroy( gameObject );
    }

    private AudioClip getRandom( AudioClip[] soundArray )
    {
        // The integer Random.Range leaves out the upper bound, so any index from 0 to Length - 1
        // can be picked. An empty array makes the index step throw.
        int rand = Random.Range( 0, soundArray.Length );
        return soundArray[ rand ];
    }

    private void Update()
    {
        if (!myParticleSystem.IsAlive())
        {
            Destroy( gameObject );
        }
    }
}
