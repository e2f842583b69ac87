/*
 * Checks what the game keeps in PlayerPrefs and how it reads it back: the music switch, one record
 * per level, the starting world, purchases, the intro, AR and tutorial flags, and filter steps
 * kept per world. The tests call StateController and GameSerializer directly and read the raw
 * preference keys, which pins down the stored format as well as the round trip. The filter test
 * builds a world cluster inside its scene setup so the persistent sequencer audio can be bound to
 * it. Once bound, filter saves go under that world's keys.
 */
using System;
using UnityEngine;
using Xunit;
using L = GameEnum.LevelEnum;
using C = SequencerLevelCluster.ClusterEnum;
using F = SequencerFilterChoice.AudioFilterEnum;

public class SavedStateTests : GameTest
{
    [Fact]
    public void SavedState_KeepsLevelsMusicWorldPurchaseTutorialAndIntroInPrefs()
    {
        Load("Preloader");
        // Loading the preloader leaves music on, stored as 1 under MusicOnOff.
        Assert.Equal(1, PlayerPrefs.GetInt("MusicOnOff"));
        // Starts true, so the assertion below passes only if the event fires with false.
        bool heard = true;
        StateController.AudioToggleEvent += on => heard = on;
        StateController.SaveMusicOnOff(false);
        // The event argument and the saved flag must both be false, and turning music off also
        // mutes the listener.
        Assert.False(heard || StateController.GetMusicOnOff());
        Assert.Equal(0f, AudioListener.volume);

        // The loop is turned on first, so the record's sound field is True before completion is
        // written.
        StateController.ModifyAndSavePlayState(L.level_s01e02, true);
        StateController.CompleteLevel(L.level_s01e02, true);
        // The record holds name, filter step, sound on and completed, joined by semicolons and
        // stored under the level's own name as key.
        Assert.Equal("level_s01e02;0;True;True", PlayerPrefs.GetString("level_s01e02"));
        SerializedLevel saved = StateController.Load(L.level_s01e02);
        Assert.True(saved.IsCompleted && saved.IsSoundOn);
        // A level that was never saved loads as not completed rather than failing.
        Assert.False(StateController.Load(L.level_s01e03).IsCompleted);
        // Passing false clears completion again, so the flag can be written both ways.
        StateController.CompleteLevel(L.level_s01e02, false);
        Assert.False(StateController.Load(L.level_s01e02).IsCompleted);

        // The cluster is stored by its enum name (see the LevelCluster1 string read in the filter
        // test) and parsed back on read.
        StateController.SaveToPrefs(StateController.PlayerPrefsEnum.InitialCluster, C.LevelCluster3);
        Assert.Equal(C.LevelCluster3, StateController.GetSavedInitialCluster());
        Assert.False(StateController.GetPurchaseState(ShopController.PurchaseType.fullgame));
        StateController.SavePurchaseInPrefs(ShopController.PurchaseType.fullgame, true);
        Assert.True(StateController.GetPurchaseState(ShopController.PurchaseType.fullgame));

        // SetHasPlayed drives the flag that GetHasSeenIntro reads, and false resets it.
        Assert.False(StateController.GetHasSeenIntro());
        StateController.SetHasPlayed(true);
        Assert.True(StateController.GetHasSeenIntro());
        StateController.SetHasPlayed(false);
        Assert.False(StateController.GetHasSeenIntro());
        // IsFirstTimeInAR reads as the inverse of the AR tutorial flag.
        Assert.True(StateController.IsFirstTimeInAR());
        StateController.HasSeenArTutorial(true);
        Assert.False(StateController.IsFirstTimeInAR());

        Assert.False(StateController.TutorialHasBeenSeen());
        StateController.SetTutorialSeen(true);
        Assert.True(StateController.TutorialHasBeenSeen());
        // After a level scene loads, the tutorial reads as unseen again, so this flag does not
        // carry into the level.
        Load("level_s01e04");
        Assert.False(StateController.TutorialHasBeenSeen());
    }

    [Fact]
    public void Serializer_WritesFourFields_BadRecordsThrow()
    {
        // IsCompleted keeps its default of false, which gives the record's last field.
        SerializedLevel lvl = new SerializedLevel(L.level_s02e03) { FilterStep = 3, IsSoundOn = true };
        string rec = GameSerializer.GetSplitStringFromSerializedLevel(lvl);
        Assert.Equal("level_s02e03;3;True;False", rec);
        // Parsing the upper-cased record still recovers the level, step and flags, so the fields
        // are read without regard to case.
        SerializedLevel back = GameSerializer.GetSerializedLevelFromSplitString(rec.ToUpper());
        Assert.Equal(L.level_s02e03, back.Name);
        Assert.Equal(3, back.FilterStep);
        Assert.True(back.IsSoundOn && !back.IsCompleted);

        // A two-field record makes Load index past the split parts, so it throws
        // IndexOutOfRangeException instead of returning defaults.
        StateController.SaveToPrefs(L.level_s01e01, "level_s01e01;2");
        Assert.Throws<IndexOutOfRangeException>(() => StateController.Load(L.level_s01e01));
        // A non-numeric step fails the integer parse with FormatException. An unknown level or
        // cluster name fails the enum parse with ArgumentException.
        Assert.Throws<FormatException>(() => GameSerializer.GetSerializedLevelFromSplitString("level_s01e01;x;True;False"));
        Assert.Throws<ArgumentException>(() => GameSerializer.GetSerializedLevelFromSplitString("level_s09;0;True;False"));
        PlayerPrefs.SetString("InitialCluster", "World9");
        Assert.Throws<ArgumentException>(() => StateController.GetSavedInitialCluster());
    }

    [Fact]
    public void FilterSteps_AreKeptPerWorld_OwnedInTheSavedWorld_DefaultsWrittenOnFirstRead()
    {
        // Assigned in the scene setup so the test can bind the persistent audio to this world
        // later.
        SequencerLevelCluster world2 = null;
        // World2's cluster enum is never set here, yet filters saved after binding to it land
        // under LevelCluster2.
        Load("Sequencer", () =>
        {
            Launch.BuildLoadingScreen();
            world2 = new GameObject("World2").AddComponent<SequencerLevelCluster>();
            SequencerLevel lvl = new GameObject("s02e01").AddComponent<SequencerLevel>();
            lvl.transform.parent = world2.transform;
            lvl.MyLevel = L.level_s02e01;
            lvl.enabled = false;
        });
        Assert.Equal(1, PlayerPrefs.GetInt("MusicOnOff"));
        SequencerPersistentAudio audio = PersistentAudioController.Instance.SequencerAudioSource;

        // Collecting a filter before any world is bound stores step 1 under LevelCluster1_Echo,
        // that is, world name, underscore, filter name.
        StateController.CollectButton(F.Echo);
        Assert.Equal(1, PlayerPrefs.GetInt("LevelCluster1_Echo"));
        audio.Initialize(world2);
        // With the audio bound to world 2, the save writes LevelCluster2_LowPass, while world 1
        // still reads 0 for the same filter.
        StateController.SaveWorldRelativeFilterInPrefs(F.LowPass, 4);
        Assert.Equal(4, PlayerPrefs.GetInt("LevelCluster2_LowPass"));
        Assert.Equal(4, StateController.LoadWorldRelativeFilterFromPrefs(C.LevelCluster2, F.LowPass));
        Assert.Equal(0, StateController.LoadWorldRelativeFilterFromPrefs(C.LevelCluster1, F.LowPass));

        // The starting world has no key yet. Asking whether a filter is owned writes LevelCluster1
        // as the default, and ownership is judged by that world's step.
        Assert.False(PlayerPrefs.HasKey("InitialCluster"));
        Assert.False(StateController.GetPurchaseState(F.LowPass));
        Assert.Equal("LevelCluster1", PlayerPrefs.GetString("InitialCluster"));
        Assert.True(StateController.GetPurchaseState(F.Echo));
        // With world 2 saved as the start, LowPass counts as owned because its step 4 was saved
        // for world 2.
        StateController.SaveToPrefs(StateController.PlayerPrefsEnum.InitialCluster, C.LevelCluster2);
        Assert.True(StateController.GetPurchaseState(F.LowPass));

        // This world's cluster is set explicitly, so its filter step is kept apart from the other
        // worlds.
        SequencerLevelCluster world4 = new GameObject("World4").AddComponent<SequencerLevelCluster>();
        world4.MyCluster = C.LevelCluster4;
        audio.Initialize(world4);
        StateController.SaveWorldRelativeFilterInPrefs(F.LowPass, 2);
        Assert.Equal(2, StateController.LoadWorldRelativeFilterFromPrefs(C.LevelCluster4, F.LowPass));
    }
}
