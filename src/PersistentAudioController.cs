/*
 * Keeps one audio object alive across scenes that drives the sequencer music, a plain music
 * AudioSource and the scene's audio filter components. Cluster swaps run as a chain:
 * SwapAudioCluster starts fadeOut on the global AudioListener volume. fadeOut calls
 * audioFadeOutComplete to swap the sequencer audio, which starts fadeIn and finally raises
 * UICompletionEvent with FadeInComplete. FilterModify, raised through StateController, ramps every
 * filter it finds toward its minimum or its step value, and when turning off it also drops the
 * sequencer sources to half volume. currentSequencerSourceVol records where that half-volume ramp
 * stopped, so StartSequencerMusic knows to ramp back up.
 */
using UnityEngine;
using System.Collections;

public class PersistentAudioController : MonoBehaviour {
    /// <summary>
    /// Set by OnApplicationQuit so that Instance returns null instead of loading a new copy after
    /// quit.
    /// </summary>
    private static bool isShuttingDown = false;
    private static PersistentAudioController _singleton;

    public SequencerPersistentAudio SequencerAudioSource;
    /// <summary>
    /// Taken in Awake from the AudioSource on this object and used for preloader or standard music,
    /// separate from the sequencer sources.
    /// </summary>
    private AudioSource MusicAudioSource;

    /// <summary>
    /// Last settled sequencer volume. It starts at 1, becomes 0.5 when fadeOutAudioSourcesToDegree
    /// ends and returns to 1 when fadeInAudioSourcesToDegree ends. A value below 1 makes
    /// StartSequencerMusic ramp back up, and the fade-in starts from it.
    /// </summary>
    private float currentSequencerSourceVol = 1f;
    
    /// <summary>
    /// Lazily loads the prefab from Resources at Prefabs/PersistentAudioController on first access,
    /// renames the clone and keeps it across scene loads. After quit it returns null, so callers
    /// must allow for that.
    /// </summary>
    public static PersistentAudioController Instance {
        get {
            if (!isShuttingDown) {
                if(_singleton == null) {
                    Debug.Log("[PersistentAudioController] instantiate");
                    PersistentAudioController prefab = Resources.Load("Prefabs/PersistentAudioController", typeof(PersistentAudioController)) as PersistentAudioController;
                    _singleton = Instantiate(prefab) as PersistentAudioController;
                    GameObject g = _singleton.gameObject;
                    // Uses the type name, so the object is called PersistentAudioController
                    // instead of carrying Unity's "(Clone)" suffix.
                    g.name = prefab.GetType().ToString();
                    DontDestroyOnLoad(g);
                }
                return _singleton;
            }
            return null;
        }
    }

    public enum AudioHashTableEnum {
        audiosource, volume, pitch, time, delay, easetype, looptype,
        onstart, onstarttarget, onstartparams, oncomplete, oncompletetarget, oncompleteparams
    }

    /// <summary>
    /// Runs during the Instantiate call inside Instance, so the event hooks and the AudioSource
    /// lookup are in place before the getter returns the singleton.
    /// </summary>
    void Awake() {
        StateController.AudioToggleEvent += MusicOnOffChange;
        StateController.SaveMusicOnOff(StateController.GetMusicOnOff());
        MusicAudioSource = GetComponent(typeof(AudioSource)) as AudioSource;
        StateController.FilterModifyEvent += FilterModify;
    }

    private void MusicOnOffChange(bool isOn) {

    }

    void OnApplicationQuit() {
        isShuttingDown = true;
    }
    public delegate void UICompletionHandler(GameEnum.UIEventEnum uiEvent);
    public static event UICompletionHandler UICompletionEvent;

    /// <summary>
    /// Mutes the preloader music if it is still at full volume and starts the sequencer only when
    /// no clips are loaded yet. If an earlier filter-off left the sources below 1, it ramps them
    /// back up over 1.5 s and restores the filters. Returns the cluster enum of the argument
    /// unchanged.
    /// </summary>
    internal SequencerLevelCluster.ClusterEnum StartSequencerMusic(SequencerLevelCluster sequencerLevelCluster) {
        if(PlayingPreloaderMusic()) {
            // Sets the volume to 0 without stopping playback, so PlayingPreloaderMusic reports
            // false afterwards.
            MusicAudioSource.volume = 0;
        }

        //play music if nothing was already loaded
        if(!SequencerAudioSource.HasSoundclipsAlreadyLoaded()) {
            SequencerAudioSource.Initialize(sequencerLevelCluster);
            SequencerAudioSource.PlaySequencerMusic();
        }

        if(currentSequencerSourceVol<1) {
            StartCoroutine(fadeInAudioSourcesToDegree(1.5f));
            // Passing false sends every filter toward its GetValueForStep value instead of its
            // minimum.
            FilterModify(false);
        }

        return sequencerLevelCluster.MyCluster;
    }


    /// <summary>
    /// Goes straight to the sequencer with no listener fade, unlike SwapAudioCluster.
    /// </summary>
    internal void SwitchAudioState(SequencerLevel sequencerLevel) {
        SequencerAudioSource.SwitchAudioState(sequencerLevel);
    }
    
    internal void SwapAudioCluster(SequencerLevelCluster sequencerLevel) {
        // Starts the fade-out, swap, fade-in chain; UICompletionEvent fires when the whole chain
        // is done.
        StartCoroutine(fadeOut(sequencerLevel));        
    }

    IEnumerator fadeOut(SequencerLevelCluster sequencerLevel) {
        float waitTime = 0.5f;
        float targetVol = 0f;

        // With music off, the listener volume is left alone and the swap happens at once.
        if (StateController.GetMusicOnOff()) {
            float begin = Time.timeSinceLevelLoad;
            while(AudioListener.volume >= targetVol) {
                // Linear ramp from 0.5 down by one unit per second of level time: 0.2 s in gives
                // 0.3. Afterwards the volume is pinned to exactly targetVol.
                AudioListener.volume = (waitTime - (Time.timeSinceLevelLoad - begin));
                yield return new WaitForSeconds(Time.deltaTime);
            }
            AudioListener.volume = targetVol;
        }
        audioFadeOutComplete(sequencerLevel);
    }

    /// <summary>
    /// Ramps all sequencer sources from 1 down to 0.5 over timeToSpend seconds of game time, then
    /// records 0.5 in currentSequencerSourceVol.
    /// </summary>
    IEnumerator fadeOutAudioSourcesToDegree(float timeToSpend) {
        float targetVol = 0.5f;
        float begin = Time.time;
        float currentVolume = 1;
        float tmpTime = 0;

        while(currentVolume > targetVol) {

            // Remaining fraction of the fade, falling from 1 to 0 and clamped. With timeToSpend
            // 1.5, it is 0.5 at 0.75 s in, and it is fed to Remap with the ranges 1→0 and
            // 1→targetVol.
            tmpTime = Mathf.Clamp((timeToSpend - (Time.time - begin)) / timeToSpend, 0, 1);
            currentVolume = ExtensionMethods.Remap(tmpTime, 1, 0, 1, targetVol);
            SequencerAudioSource.SetAllSequencerSourceVolume(currentVolume);
            yield return new WaitForSeconds(Time.deltaTime);
        }
        currentSequencerSourceVol = targetVol;
    }

    /// <summary>
    /// Mirror of the fade-out: starts from whatever currentSequencerSourceVol holds (0.5 after a
    /// filter-off), rises to 1 and then stores 1.
    /// </summary>
    IEnumerator fadeInAudioSourcesToDegree(float timeToSpend) {
        float targetVol = 1f;
        float begin = Time.time;
        float currentVolume = currentSequencerSourceVol;
        float tmpTime = 0;

        while(currentVolume < targetVol) {
            tmpTime = Mathf.Clamp((timeToSpend - (Time.time - begin)) / timeToSpend, 0, 1);
            currentVolume = ExtensionMethods.Remap(tmpTime, 1, 0, currentSequencerSourceVol, targetVol);
            SequencerAudioSource.SetAllSequencerSourceVolume(currentVolume);
            yield return new WaitForSeconds(Time.deltaTime);
        }
        currentSequencerSourceVol = targetVol;
    }


    /// <summary>
    /// Raises the listener volume as elapsed level time divided by 0.5 s, so 0.25 s in gives 0.5,
    /// then pins it to 1 and notifies listeners.
    /// </summary>
    IEnumerator fadeIn(SequencerLevelCluster sequencerLevel) {
        float waitTime = 0.5f;
        float targetVol = 1;
        if (StateController.GetMusicOnOff()) {
            float begin = Time.timeSinceLevelLoad;
            while(AudioListener.volume <= targetVol) {
                AudioListener.volume = (Time.timeSinceLevelLoad - begin) / waitTime;
                yield return new WaitForSeconds(Time.deltaTime);
            }
            AudioListener.volume = targetVol;
        }
        //FADE IN COMPLETE - NOTIFY LISTENERS
        try {
            // Any exception from raising the event, including having no subscriber, is caught and
            // logged so the coroutine still ends normally.
            UICompletionEvent(GameEnum.UIEventEnum.FadeInComplete);
        }
        catch (System.Exception e) {
            Debug.Log("ERROR " + e.ToString());
        }
        
    }


    /// <summary>
    /// Second link of the swap chain: swaps the sequencer clips while the listener is silent. It
    /// then either fades back in or, with music off, raises FadeInComplete straight away.
    /// </summary>
    public void audioFadeOutComplete(SequencerLevelCluster newCluster) {
        SequencerAudioSource.SwapAudio(newCluster);
        //fade in sound
        if (StateController.GetMusicOnOff()) {
            StartCoroutine(fadeIn(newCluster));
        }
        else {
            Debug.Log("No fade necessary but call event");
            UICompletionEvent(GameEnum.UIEventEnum.FadeInComplete);
        }
    }

    /// <summary>
    /// Only flips the saved music flag; nothing here changes any volume directly.
    /// </summary>
    internal void PlayButtonPressed() {
        bool isOn = StateController.GetMusicOnOff();
        StateController.SaveMusicOnOff(!isOn);
    }

    /// <summary>
    /// Handler for StateController.FilterModifyEvent. Each SequencerAudioFilter in the scene is
    /// dispatched by its reported type to the matching modifyFilter overload. Each overload ramps
    /// one scene audio filter over 1.5 s toward filter.min when shouldBeOff, otherwise toward
    /// GetValueForStep.
    /// </summary>
    void FilterModify(bool shouldBeOff) {
        float timeToSpend = 1.5f;
        SequencerAudioFilter[] filterArr = (SequencerAudioFilter[])FindObjectsOfType(typeof(SequencerAudioFilter));

        if (shouldBeOff) {
            // Only the off direction lowers the sequencer sources here; the way back up goes
            // through StartSequencerMusic.
            StartCoroutine(fadeOutAudioSourcesToDegree(timeToSpend));
        }

        foreach (SequencerAudioFilter filter in filterArr) {
            // The cast in each case picks the overload at compile time from the reported enum.
            // Enum values outside these six cases are skipped.
            switch (filter.GetFilterType()) {
                case SequencerFilterChoice.AudioFilterEnum.Chorus :
                    modifyFilter(filter as SequencerFilterChorus, shouldBeOff, timeToSpend);
                    break;
                case SequencerFilterChoice.AudioFilterEnum.Distortion :
                    modifyFilter(filter as SequencerFilterDistortion, shouldBeOff, timeToSpend);
                    break;
                case SequencerFilterChoice.AudioFilterEnum.Echo :
                    modifyFilter(filter as SequencerFilterEcho, shouldBeOff, timeToSpend);
                    break;
                case SequencerFilterChoice.AudioFilterEnum.HighPass:
                    modifyFilter(filter as SequencerFilterHighPass, shouldBeOff, timeToSpend);
                    break;
                case SequencerFilterChoice.AudioFilterEnum.LowPass:
                    modifyFilter(filter as SequencerFilterLowPass, shouldBeOff, timeToSpend);
                    break;
                case SequencerFilterChoice.AudioFilterEnum.Reverb:
                    modifyFilter(filter as SequencerFilterReverb, shouldBeOff, timeToSpend);
                    break;
            }
        }
    }

    void modifyFilter(SequencerFilterReverb filter, bool shouldBeOff, float timeToSpend) {
        // Takes the first AudioReverbFilter found in the scene, not one on this object; the ramp
        // drives its room value.
        AudioReverbFilter listenerFilter = FindObjectOfType(typeof(AudioReverbFilter)) as AudioReverbFilter;
        StartCoroutine(filterCoRoutine(listenerFilter, timeToSpend, shouldBeOff ? filter.min : filter.GetValueForStep()));
    }

    /// <summary>
    /// Skips work if the filter is already at the target, otherwise remembers the start value and
    /// direction. Each frame it adds deltaTime and sets start + (target − start) ×
    /// elapsed/timeToSpend, stops once the value reaches or passes the target, then snaps to it.
    /// Example: room going from -1000 to -3000 over 1.5 s is -2000 at 0.75 s.
    /// </summary>
    IEnumerator filterCoRoutine(AudioReverbFilter listenerFilter, float timeToSpend, float targetVal) {
        if (targetVal != listenerFilter.room) {
            bool shouldIncrease = (listenerFilter.room < targetVal) ? true : false;
            float timeSpend = 0;
            float stepTime = 0;
            float initialVal = listenerFilter.room;
            
            while (shouldContinueHelper(listenerFilter.room, targetVal, shouldIncrease)) {
                stepTime = Time.deltaTime;
                timeSpend += stepTime;

                yield return new WaitForSeconds(stepTime);
                // The value is written after the wait, and completion can pass 1 on the last step;
                // the loop then exits and the final assignment snaps the value to targetVal.
                listenerFilter.room = setNewFilterValueHelper(initialVal, targetVal, shouldIncrease, timeSpend / timeToSpend);
            }
            listenerFilter.room = targetVal;
        }
    }

    void modifyFilter(SequencerFilterLowPass filter, bool shouldBeOff, float timeToSpend) {
        AudioLowPassFilter listenerFilter = FindObjectOfType(typeof(AudioLowPassFilter)) as AudioLowPassFilter;
        StartCoroutine(filterCoRoutine(listenerFilter, timeToSpend, shouldBeOff ? filter.min : filter.GetValueForStep()));
    }

    /// <summary>
    /// Same ramp as the reverb overload, applied to cutoffFrequency.
    /// </summary>
    IEnumerator filterCoRoutine(AudioLowPassFilter listenerFilter, float timeToSpend, float targetVal) {
        if(targetVal != listenerFilter.cutoffFrequency) {
            bool shouldIncrease = (listenerFilter.cutoffFrequency < targetVal) ? true : false;
            float timeSpend = 0;
            float stepTime = 0;
            float initialVal = listenerFilter.cutoffFrequency;

            while(shouldContinueHelper(listenerFilter.cutoffFrequency, targetVal, shouldIncrease)) {
                stepTime = Time.deltaTime;
                timeSpend += stepTime;

                yield return new WaitForSeconds(stepTime);
                listenerFilter.cutoffFrequency = setNewFilterValueHelper(initialVal, targetVal, shouldIncrease, timeSpend / timeToSpend);
            }
            listenerFilter.cutoffFrequency = targetVal;
        }
    }

    void modifyFilter(SequencerFilterHighPass filter, bool shouldBeOff, float timeToSpend) {
        AudioHighPassFilter listenerFilter = FindObjectOfType(typeof(AudioHighPassFilter)) as AudioHighPassFilter;

        StartCoroutine(filterCoRoutine(listenerFilter, timeToSpend, shouldBeOff ? filter.min : filter.GetValueForStep()));
    }

    /// <summary>
    /// Same ramp as the reverb overload, applied to this high-pass filter's cutoffFrequency.
    /// </summary>
    IEnumerator filterCoRoutine(AudioHighPassFilter listenerFilter, float timeToSpend, float targetVal) {
        if(targetVal != listenerFilter.cutoffFrequency) {
            bool shouldIncrease = (listenerFilter.cutoffFrequency < targetVal) ? true : false;
            float timeSpend = 0;
            float stepTime = 0;
            float initialVal = listenerFilter.cutoffFrequency;
            
            while (shouldContinueHelper(listenerFilter.cutoffFrequency, targetVal, shouldIncrease)) {
                stepTime = Time.deltaTime;
                timeSpend += stepTime;

                yield return new WaitForSeconds(stepTime);
                listenerFilter.cutoffFrequency = setNewFilterValueHelper(initialVal, targetVal, shouldIncrease, timeSpend / timeToSpend);
            }
            listenerFilter.cutoffFrequency = targetVal;
        }
    }

    void modifyFilter(SequencerFilterEcho filter, bool shouldBeOff, float timeToSpend) {
        AudioEchoFilter listenerFilter = FindObjectOfType(typeof(AudioEchoFilter)) as AudioEchoFilter;

        StartCoroutine(filterCoRoutine(listenerFilter, timeToSpend, shouldBeOff ? filter.min : filter.GetValueForStep()));
    }

    /// <summary>
    /// Same ramp as the reverb overload, applied to wetMix.
    /// </summary>
    IEnumerator filterCoRoutine(AudioEchoFilter listenerFilter, float timeToSpend, float targetVal) {
        if (targetVal != listenerFilter.wetMix) {
            bool shouldIncrease = (listenerFilter.wetMix < targetVal) ? true : false;
            float timeSpend = 0;
            float stepTime = 0;
            float initialVal = listenerFilter.wetMix;

            while (shouldContinueHelper(listenerFilter.wetMix, targetVal, shouldIncrease)) {
                stepTime = Time.deltaTime;
                timeSpend += stepTime;

                yield return new WaitForSeconds(stepTime);
                listenerFilter.wetMix = setNewFilterValueHelper(initialVal, targetVal, shouldIncrease, timeSpend / timeToSpend);
            }
            listenerFilter.wetMix = targetVal;
        }
    }

    void modifyFilter(SequencerFilterDistortion filter, bool shouldBeOff, float timeToSpend) {
        AudioDistortionFilter listenerFilter = FindObjectOfType(typeof(AudioDistortionFilter)) as AudioDistortionFilter;

        StartCoroutine(filterCoRoutine(listenerFilter, timeToSpend, shouldBeOff ? filter.min : filter.GetValueForStep()));
    }

    /// <summary>
    /// Same ramp as the reverb overload, applied to distortionLevel.
    /// </summary>
    IEnumerator filterCoRoutine(AudioDistortionFilter listenerFilter, float timeToSpend, float targetVal) {
        if (targetVal != listenerFilter.distortionLevel) {
            bool shouldIncrease = (listenerFilter.distortionLevel < targetVal) ? true : false;
            float timeSpend = 0;
            float stepTime = 0;
            float initialVal = listenerFilter.distortionLevel;

            while (shouldContinueHelper(listenerFilter.distortionLevel, targetVal, shouldIncrease)) {
                stepTime = Time.deltaTime;
                timeSpend += stepTime;

                yield return new WaitForSeconds(stepTime);
                listenerFilter.distortionLevel = setNewFilterValueHelper(initialVal, targetVal, shouldIncrease, timeSpend / timeToSpend);
            }
            listenerFilter.distortionLevel = targetVal;
        }
    }

    void modifyFilter(SequencerFilterChorus filter, bool shouldBeOff, float timeToSpend) {
        AudioChorusFilter listenerFilter = FindObjectOfType(typeof(AudioChorusFilter)) as AudioChorusFilter;

        StartCoroutine(filterCoRoutine(listenerFilter, timeToSpend, shouldBeOff ? filter.min : filter.GetValueForStep()));
    }

    IEnumerator filterCoRoutine(AudioChorusFilter listenerFilter, float timeToSpend, float targetVal) {
        yield return new WaitForSeconds(timeToSpend);
    }

    /// <summary>
    /// Both branches reduce to the same linear interpolation. Example: going from 100 toward 40 at
    /// completion 0.25 gives 100 − 60 × 0.25 = 85.
    /// </summary>
    float setNewFilterValueHelper(float initialVal, float targetVal, bool shouldIncrease, float completion) {
        if(shouldIncrease) {
            return initialVal + ((targetVal - initialVal) * completion);
        }
        else {
            return initialVal - ((initialVal - targetVal) * completion);
        }
    }

    /// <summary>
    /// Stops as soon as the value reaches the target from the chosen direction; equality counts as
    /// done.
    /// </summary>
    bool shouldContinueHelper(float currentVal, float targetVal, bool shouldIncrease) {
        if(shouldIncrease) {
            return (currentVal < targetVal) ? true : false;
        }
        else {
            return (currentVal > targetVal) ? true : false;
        }
    }
    
    /// <summary>
    /// Plays on the same AudioSource that PlayingPreloaderMusic inspects, so a clip started here at
    /// volume 1 counts as preloader music.
    /// </summary>
    internal void PlayStandardMusic(AudioClip MusicClip) {
        MusicAudioSource.clip = MusicClip;
        MusicAudioSource.Play();
    }

    internal void PopulateSequencerFromOutsideAndPlay() {
        SequencerLevelCluster.ClusterEnum clusterEnum = StateController.GetSavedInitialCluster();
        System.Array levelArr = System.Enum.GetValues(typeof(GameEnum.LevelEnum));
        string clusterValPart = clusterEnum.ToString().Substring(12, 1);

        foreach (GameEnum.LevelEnum level in levelArr) {
            if(level.ToString().Contains("level_s") && level.ToString().Substring(8, 1) == clusterValPart) {
            }
        }
    }


    internal int GetSequencerSoundNum() {
        return SequencerAudioSource.GetActiveAudioClipCount();
    }

    /// <summary>
    /// Exact comparison: any volume other than 1, such as the 0 set by StartSequencerMusic, returns
    /// false.
    /// </summary>
    internal bool PlayingPreloaderMusic() {
        if(MusicAudioSource.isPlaying && MusicAudioSource.volume == 1) {
            return true;
        }
        return false;
    }

    internal void StartCurrentLevelSound() {
        SequencerAudioSource.StartCurrentLevelSound();

    }
}
