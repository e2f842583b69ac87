/*
 * Keeps game state across scene loads. Static fields hold the current book, the last level and the
 * menu scroll position. PlayerPrefs holds level progress, music, purchases, tutorial flags and
 * per-world filter steps. Each level is saved as a split string under its enum name and read back
 * through GameSerializer, with a new SerializedLevel when nothing is stored. Static events let
 * other objects react to music toggles, filter changes and the start and end of level loads.
 */
using UnityEngine;
using System;

public class StateController : MonoBehaviour {

    public static event AudioToggleHandler AudioToggleEvent;
    public static event FilterModifyHandler FilterModifyEvent;
    public static event LevelStartLoadHandler StartLoadLevelEvent;
    public static event LevelCompleteLoadHandler CompleteLoadLevelEvent;

    public static bool HasShownSplash = false;

    public delegate void AudioToggleHandler(bool isOn);
    public delegate void FilterModifyHandler(bool shouldBeOff);
    public delegate void LevelStartLoadHandler(GameEnum.LevelEnum levelEnum);
    public delegate void LevelCompleteLoadHandler();

    /// <summary>
    /// Member names double as PlayerPrefs keys through ToString, so renaming one leaves its saved
    /// value under the old key.
    /// </summary>
    public enum PlayerPrefsEnum { MusicOnOff, InitialCluster, FullGameState, HasSeenARTutorial, HasSeenIntro }

    /// <summary>
    /// These are static only: they survive scene loads within one run, but none is written to
    /// PlayerPrefs.
    /// </summary>
    static BookThumb.BookEnum currentBook;
    static GameEnum.LevelEnum lastLevel;
    static float lastMenuPositionX;

    public static void SetMainMenuX(float x) {
        lastMenuPositionX = x;
    }

    public static float GetMainMenuX() {
        return lastMenuPositionX;
    }

    /// <summary>
    /// A missing key reads as empty, so that case yields a default SerializedLevel for the level
    /// instead of a parse.
    /// </summary>
    private static SerializedLevel getLevelStateFromPrefs(GameEnum.LevelEnum level) {
        var levelData = getStringFromPrefs(level.ToString());
        if (levelData != string.Empty) {
            return GameSerializer.GetSerializedLevelFromSplitString(levelData);
        } else {
            return new SerializedLevel(level);
        }
    }

    /// <summary>
    /// Missing keys read as 0, so every flag stored as 1 reads as false until it is first saved.
    /// </summary>
    static int getIntFromPrefs(string key) {
        return hasKeyInPrefs(key) ? PlayerPrefs.GetInt(key) : 0;
    }
    static string getStringFromPrefs(string key) {
        return hasKeyInPrefs(key) ? PlayerPrefs.GetString(key) : string.Empty;
    }

    /// <summary>
    /// Read, change, write: only IsCompleted is replaced, and every other field already saved for
    /// the level is kept.
    /// </summary>
    public static void CompleteLevel(GameEnum.LevelEnum level, bool isCompleted) {
        // 1. See if there is an existing serialized object we want to
        // use. Unless none exist, of course.
        var serializedObj = getLevelStateFromPrefs(level);
        // 2a. If we don't have a serialized object, make one.
        if (serializedObj == null) {
            serializedObj = new SerializedLevel(level, isCompleted);
        }
        // 2b. If we do have a serialized object, just modify
        // the portions of level state that we care about. So in this
        // case just save game state in it right.
        else {
            serializedObj.IsCompleted = isCompleted;
        }
        // 3. Save everything back to wherever.
        SetStringInPrefs(level.ToString(), GameSerializer.GetSplitStringFromSerializedLevel(serializedObj));
    }

    static bool hasKeyInPrefs(string key) {
        return PlayerPrefs.HasKey(key);
    }

    private static void setIntInPrefs(string key, int value) {
        PlayerPrefs.SetInt(key, value);
    }

    private static void SetStringInPrefs(string key, string value) {
        PlayerPrefs.SetString(key, value);
    }

    public static void Save(SerializedLevel serializedLevel) {
        SetStringInPrefs(serializedLevel.Name.ToString(), GameSerializer.GetSplitStringFromSerializedLevel(serializedLevel));
    }

    public static SerializedLevel Load(GameEnum.LevelEnum MyLevel) {
        return getLevelStateFromPrefs(MyLevel);
    }

    public static void SaveToPrefs(GameEnum.LevelEnum key, string value) {
        SetStringInPrefs(key.ToString(), value);
    }

    /// <summary>
    /// Same read-modify-write pattern, storing whether sound plays for this one level.
    /// </summary>
    internal static void ModifyAndSavePlayState(GameEnum.LevelEnum level, bool isPlaying) {
        var serializedObj = getLevelStateFromPrefs(level);
        serializedObj.IsSoundOn = isPlaying;
        Save(serializedObj);
    }

    /// <summary>
    /// Applies the choice at once through the global listener volume, 1 or 0. It then stores 1 or 0
    /// under MusicOnOff and raises AudioToggleEvent with the same value.
    /// </summary>
    internal static void SaveMusicOnOff(bool shouldPlay) {
        if (shouldPlay) {
            AudioListener.volume = 1f;
        } else {
            AudioListener.volume = 0f;
        }
        setIntInPrefs(PlayerPrefsEnum.MusicOnOff.ToString(), shouldPlay ? 1 : 0);
        // 2. Raise an event to invoke any delegates...
        AudioToggleEvent(shouldPlay);
    }
    /// <summary>
    /// With no key yet, music defaults to on and SaveMusicOnOff(true) runs, which also sets the
    /// volume and raises AudioToggleEvent. Later calls just read the stored 1 or 0.
    /// </summary>
    public static bool GetMusicOnOff() {
        int shouldTurnOnMusic;
        if (PlayerPrefs.HasKey(PlayerPrefsEnum.MusicOnOff.ToString())) {
            shouldTurnOnMusic = getIntFromPrefs(PlayerPrefsEnum.MusicOnOff.ToString());
        } else {
            shouldTurnOnMusic = 1;
            SaveMusicOnOff(true);
        }
        return shouldTurnOnMusic == 1 ? true : false;
    }

    /// <summary>
    /// Stored names parse case-insensitively. With nothing stored, it returns LevelCluster1 and
    /// writes that, so the next read finds the key.
    /// </summary>
    public static SequencerLevelCluster.ClusterEnum GetSavedInitialCluster() {
        string clusterStr = getStringFromPrefs(PlayerPrefsEnum.InitialCluster.ToString());
        SequencerLevelCluster.ClusterEnum initialCluster = SequencerLevelCluster.ClusterEnum.LevelCluster1;
        if (clusterStr != string.Empty) {
            initialCluster = (SequencerLevelCluster.ClusterEnum)Enum.Parse(typeof(SequencerLevelCluster.ClusterEnum), clusterStr, true);
        } else {
            SaveToPrefs(PlayerPrefsEnum.InitialCluster, initialCluster);
        }
        return initialCluster;
    }

    public static void SaveToPrefs(PlayerPrefsEnum playerPrefsEnum, SequencerLevelCluster.ClusterEnum clusterEnum) {
        SetStringInPrefs(playerPrefsEnum.ToString(), clusterEnum.ToString());
    }

    /// <summary>
    /// Stored as 1 or 0 under the purchase type's name.
    /// </summary>
    public static void SavePurchaseInPrefs(ShopController.PurchaseType purchase, bool isUnlocked) {
        setIntInPrefs(purchase.ToString(), isUnlocked ? 1 : 0);
    }

    private static void saveButtonInPrefs(SequencerFilterChoice.AudioFilterEnum button, bool isUnlocked) {
        setIntInPrefs("Purchase" + button.ToString(), isUnlocked ? 1 : 0);
    }

    internal static void SaveToPrefs(SequencerFilterChoice.AudioFilterEnum key, int value) {
        setIntInPrefs(key.ToString(), value);
    }

    /// <summary>
    /// Records the current scene as the last level before raising StartLoadLevelEvent and loading,
    /// so GetLastScene reports where the player came from. The current scene name must parse as a
    /// LevelEnum name.
    /// </summary>
    internal static void LoadNewScene(GameEnum.LevelEnum levelEnum) {
        lastLevel = GetLevelName();
        StartLoadLevelEvent(levelEnum);
        Application.LoadLevel(levelEnum.ToString());
    }

    internal static void ModifyFilterStateOnLoad(bool filtersShouldBeOff) {
        // 2. Raise an event to invoke any delegates...
        FilterModifyEvent(filtersShouldBeOff);
    }

    internal static int LoadFromPrefs(SequencerFilterChoice.AudioFilterEnum audioFilterEnum) {
        return getIntFromPrefs(audioFilterEnum.ToString());
    }

    /// <summary>
    /// Only a stored 1 counts as purchased; a missing key reads as false.
    /// </summary>
    internal static bool GetPurchaseState(ShopController.PurchaseType purchaseType) {
        return getIntFromPrefs(purchaseType.ToString()) == 1 ? true : false;
    }

    /// <summary>
    /// Filter unlocks are per world: the saved initial cluster picks the key, and any stored step
    /// of 1 or more counts. For example, LevelCluster1_&lt;filter&gt; holding 3 gives true, while 0
    /// or no key gives false.
    /// </summary>
    internal static bool GetPurchaseState(SequencerFilterChoice.AudioFilterEnum button) {
        var cluster = GetSavedInitialCluster();
        return LoadWorldRelativeFilterFromPrefs(cluster, button) >= 1 ? true : false;
    }

    /// <summary>
    /// Case-insensitive substring test on the loaded scene name, so a scene named Sequencer2 would
    /// also match Sequencer.
    /// </summary>
    public static bool IsLoadedLevel(GameEnum.LevelEnum levelName) {
        return Application.loadedLevelName.ToString().ToLower().Contains(levelName.ToString().ToLower()) ? true : false;
    }

    /// <summary>
    /// True unless the tutorial flag is stored as exactly 1, so a first run reports true.
    /// </summary>
    internal static bool IsFirstTimeInAR() {
        return getIntFromPrefs(PlayerPrefsEnum.HasSeenARTutorial.ToString()) == 1 ? false : true;
    }

    internal static void HasSeenArTutorial(bool isSeen) {
        setIntInPrefs(PlayerPrefsEnum.HasSeenARTutorial.ToString(), isSeen ? 1 : 0);
    }

    internal static void LevelHasBeenLoaded() {
        CompleteLoadLevelEvent();
    }

    /// <summary>
    /// Parses the loaded scene name into the level enum, ignoring case.
    /// </summary>
    internal static GameEnum.LevelEnum GetLevelName() {
        return (GameEnum.LevelEnum)Enum.Parse(typeof(GameEnum.LevelEnum), Application.loadedLevelName.ToString(), true);
    }

    /// <summary>
    /// Marks the filter as collected, with value 1, in the persistent audio object's current world.
    /// The purchase panel stores nothing, and None is saved under LevelCluster1.
    /// </summary>
    public static void CollectButton(SequencerFilterChoice.AudioFilterEnum Button) {
        var persistentAudio = FindObjectOfType(typeof(SequencerPersistentAudio)) as SequencerPersistentAudio;
        var cluster = persistentAudio.GetCurrentWorld();
        if (cluster != SequencerLevelCluster.ClusterEnum.PurchaseFullGamePanel) {
            if (cluster == SequencerLevelCluster.ClusterEnum.None) {
                SaveWorldRelativeFilterInPrefs(SequencerLevelCluster.ClusterEnum.LevelCluster1, Button, 1);
            } else {
                SaveWorldRelativeFilterInPrefs(cluster, Button, 1);
            }
        }
    }

    internal static void SetBookToRead(BookThumb.BookEnum BookToRead) {
        currentBook = BookToRead;
    }

    internal static BookThumb.BookEnum GetBookToRead() {
        return currentBook;
    }

    internal static GameEnum.LevelEnum GetLastScene() {
        return lastLevel;
    }

    internal static bool GetHasSeenIntro() {
        return getIntFromPrefs(PlayerPrefsEnum.HasSeenIntro.ToString()) == 1 ? true : false;
    }

    internal static void SetHasPlayed(bool hasPlayed) {
        setIntInPrefs(PlayerPrefsEnum.HasSeenIntro.ToString(), hasPlayed ? 1 : 0);
    }

    internal static bool TutorialHasBeenSeen() {
        // The key is TutShown plus the current level name, so each level keeps its own flag, for
        // example TutShownSequencer.
        var key = ("TutShown" + GetLevelName().ToString());
        return getIntFromPrefs(key) == 1 ? true : false;
    }

    internal static void SetTutorialSeen(bool value) {
        var key = ("TutShown" + GetLevelName().ToString());
        setIntInPrefs(key, value ? 1 : 0);
    }

    internal static int LoadWorldRelativeFilterFromPrefs(SequencerLevelCluster.ClusterEnum newWorld, SequencerFilterChoice.AudioFilterEnum myFilterType) {
        // The key is world, underscore, filter, for example LevelCluster1_<filter>; a missing key
        // reads as step 0.
        var keyString = newWorld.ToString() + "_" + myFilterType.ToString();
        return getIntFromPrefs(keyString);
    }

    public static void SaveWorldRelativeFilterInPrefs(SequencerLevelCluster.ClusterEnum newWorld, SequencerFilterChoice.AudioFilterEnum myFilterType, int newInt) {
        var keyString = newWorld.ToString() + "_" + myFilterType.ToString();
        setIntInPrefs(keyString, newInt);
    }

    internal static void SaveWorldRelativeFilterInPrefs(SequencerFilterChoice.AudioFilterEnum myFilterType, int currentStep) {
        // Saves under whatever world the persistent audio object reports, without the None and
        // purchase-panel handling that CollectButton applies.
        var persistentAudio = FindObjectOfType(typeof(SequencerPersistentAudio)) as SequencerPersistentAudio;
        var cluster = persistentAudio.GetCurrentWorld();
        SaveWorldRelativeFilterInPrefs(cluster, myFilterType, currentStep);
    }
}
