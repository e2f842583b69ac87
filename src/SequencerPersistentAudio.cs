/*
 * Keeps a pool of ten looping AudioSources under this object and maps each level of the loaded
 * world to one of them. All of a world's loops play together, and a level is heard or muted by
 * setting its volume to 1 or 0. Initialize assigns clips and builds the map, PlaySequencerMusic
 * starts every mapped source, and SwapAudio does both. Volume doubles as the play state:
 * GetPlayState and GetActiveAudioClipCount read it, and the static events report the active count
 * and the world after changes.
 */
using UnityEngine;

using System.Collections.Generic;

public class SequencerPersistentAudio : MonoBehaviour {

    /// <summary>
    /// A world may hold at most this many levels; Initialize indexes the pool by level position.
    /// </summary>
    int NumAudioSources = 10;

    bool CurrentlyActive = false;
    AudioSource[] audioSources;

    Dictionary<GameEnum.LevelEnum, AudioSource> sourceDict;
    SequencerLevelCluster loadedCluster;
    
	public delegate void SequencerAudioChangeWorldEventHandler(SequencerLevelCluster.ClusterEnum world);

	public delegate void SequencerAudioChangeSourceNumEventHandler(int count);

    /// <summary>
    /// Empty delegates let these events be raised without a null check.
    /// </summary>
    public static event SequencerAudioChangeWorldEventHandler SequencerAudioChangeWorldEvent = delegate { };
    public static event SequencerAudioChangeSourceNumEventHandler SequencerAudioChangeSourceNumEvent = delegate { };

	void Awake() {
		audioSources = new AudioSource[NumAudioSources];
        for (int i = 0; i < NumAudioSources; i++) {
			GameObject aSource = new GameObject();
            aSource.transform.parent = this.gameObject.transform;
			
			AudioSource s = aSource.AddComponent(typeof(AudioSource)) as AudioSource;
			// Sources wait for PlaySequencerMusic and loop until stopped.
			s.playOnAwake = false;
			s.loop = true;
			aSource.name = "Seq_AudioSource_" + i;
			audioSources[i] = s;
        }
    }

    internal void Initialize(SequencerLevelCluster sequencerLevelCluster) {
		// A fresh dictionary per world. Sources past the level count keep their old clips, are
		// stopped and are left out of it.
		sourceDict = new Dictionary<GameEnum.LevelEnum, AudioSource>();
		loadedCluster = sequencerLevelCluster;
		
		SequencerLevel[] levels = sequencerLevelCluster.GetLevels ();
		for (int i = 0; i < levels.Length; i++) {

			audioSources[i].clip = levels[i].Clip;
			
			// Add throws if two levels in a cluster share the same enum.
			sourceDict.Add(levels[i].MyLevel, audioSources[i]);
		}
		for (int i = levels.Length; i < NumAudioSources; i++) {
			audioSources[i].Stop();
		}
    }

    internal void PlaySequencerMusic() {
		
		bool isSoundOn = StateController.GetMusicOnOff();
		
		// The cluster is the one passed to Initialize.
		SequencerLevelCluster seqCluster = loadedCluster;

		foreach (KeyValuePair<GameEnum.LevelEnum, AudioSource> source in sourceDict)
		{
		    // Levels without a clip are not started.
		    if (source.Value.clip != null)
		    {
				playAudioOnSource(seqCluster.GetLevel(source.Key), source.Value, isSoundOn);
			}
		}
		
		SequencerAudioChangeSourceNumEvent(GetActiveAudioClipCount());
		SequencerAudioChangeWorldEvent(seqCluster.MyCluster);
    }

	private void playAudioOnSource(SequencerLevel sequencerLevel, AudioSource audioSource, bool isSoundOn){
		// An uncompleted level is always muted and its playing flag cleared, whatever was saved.
		if(!sequencerLevel.IsCompleted){
			audioSource.volume = 0;
			sequencerLevel.SetIsPlaying(false);
		}else if(sequencerLevel.IsPlaying){
			audioSource.volume = 1;
		}else{
			audioSource.volume = 0;
		}
		
		// The global listener volume is set from the music setting on every source, always to the
		// same value.
		if(isSoundOn){
			AudioListener.volume = 1;
		}else{
			AudioListener.volume = 0;
		}
		audioSource.Play();
	}

	internal void SwitchAudioState(GameEnum.LevelEnum sequencerLevel) {
	    if (sourceDict.ContainsKey(sequencerLevel))
	    {
			// Toggles from the current volume: a muted source becomes 1 and is saved as on.
			bool value = (sourceDict[sequencerLevel].volume == 0 ? true : false);
			StateController.ModifyAndSavePlayState(sequencerLevel, value);
			sourceDict[sequencerLevel].volume = (value ? 1 : 0);
		}else{
			Debug.Log("THAT KEY IS NOT AVALIABLE IN THE DICTIONARY...FIX");
		}
		SequencerAudioChangeSourceNumEvent(GetActiveAudioClipCount());
	}

	internal void SwitchAudioState(SequencerLevel sequencerLevel) {
	    if (sourceDict.ContainsKey(sequencerLevel.MyLevel))
	    {
			// Unlike the enum overload, this follows the level's own flag and saves nothing.
			bool value = sequencerLevel.IsPlaying;

			sourceDict[sequencerLevel.MyLevel].volume = (value ? 1 : 0);
		}else{
			Debug.Log("THAT KEY IS NOT AVALIABLE IN THE DICTIONARY...FIX");
		}
		SequencerAudioChangeSourceNumEvent(GetActiveAudioClipCount());
	}
	
	internal void SwapAudio(SequencerLevelCluster newCluster) {
		Initialize(newCluster);
		PlaySequencerMusic();
	}

	internal bool HasSoundclipsAlreadyLoaded() {
		return (sourceDict != null ? true : false);
	}

	internal void SetAllSequencerSourceVolume(float newVolume) {
		foreach (AudioSource source in audioSources) {
			// Muted sources are skipped, so a volume change never unmutes a level.
			if(source.volume != 0){
				source.volume = newVolume;
			}
		}
	}

	private void setVolumeOnSource(SequencerLevel sequencerLevel, AudioSource audioSource, float newVolume) {
		// Only playing levels take the new volume.
		if(sequencerLevel.IsPlaying){
			audioSource.volume = newVolume;
		}
	}

	public SequencerLevelCluster.ClusterEnum GetCurrentWorld() {
        if (sourceDict != null)
        {
            // Detects the world from the first episode it holds; any other world, as the fourth, is
            // the loaded cluster's.
            if (sourceDict.ContainsKey(GameEnum.LevelEnum.level_s01e01))
            {
                return SequencerLevelCluster.ClusterEnum.LevelCluster1;
            }

            else if (sourceDict.ContainsKey(GameEnum.LevelEnum.level_s02e01))
            {
                return SequencerLevelCluster.ClusterEnum.LevelCluster2;
            }

            else if (sourceDict.ContainsKey(GameEnum.LevelEnum.level_s03e01))
            {
                return SequencerLevelCluster.ClusterEnum.LevelCluster3;
            }
            return loadedCluster.MyCluster;
        }
        else
        {
            Debug.Log("SourceDict == null");
            return SequencerLevelCluster.ClusterEnum.None;
        }
	}

	internal int GetActiveAudioClipCount() {
		int count = 0;
		if(sourceDict != null){
			foreach (KeyValuePair<GameEnum.LevelEnum, AudioSource> source in sourceDict)
			{
			    // audio is the AudioSource on the source's own object, which is the source itself.
			    if(source.Value.audio.volume != 0){
					count++;
				}
			}
		}
		return count;
	}

	internal void CheckWorld() {
		SequencerAudioChangeSourceNumEvent(GetActiveAudioClipCount());
		SequencerAudioChangeWorldEvent(GetCurrentWorld());
	}

	/// <summary>
	/// Buttons are filled in the map's enumeration order and must be at least as many as mapped
	/// levels.
	/// </summary>
	internal void PopulateButtons(SequencerLinkButton[] Buttons) {
		int i = 0;
		if(sourceDict != null){
			foreach (KeyValuePair<GameEnum.LevelEnum, AudioSource> source in sourceDict)
			{
				Buttons[i].SetLevel(source.Key);
				i++;
			}		
		}
	}

	internal bool GetPlayState(GameEnum.LevelEnum levelEnum) {
		if(sourceDict != null){
			// A level of another world has no loop here, so it is not playing.
			return sourceDict.ContainsKey(levelEnum) && sourceDict[levelEnum].volume != 0;
		}else{
			// With no world loaded yet, every level counts as playing.
			return true;
		}
	}

	internal void StartCurrentLevelSound() {
		GameEnum.LevelEnum currentLevel = StateController.GetLevelName();
		
		// Only a muted loop of the current world is turned on and saved; a level of another world
		// is only logged.
		if(!GetPlayState(currentLevel)){
		    if (sourceDict.ContainsKey(currentLevel))
		    {
				bool value = (sourceDict[currentLevel].volume == 0 ? true : false);
				StateController.ModifyAndSavePlayState(currentLevel, value);
				sourceDict[currentLevel].volume = (value ? 1 : 0);
			}else{
				Debug.Log("THAT KEY IS NOT AVALIABLE IN THE DICTIONARY...FIX");
			}
		}
	}
}
