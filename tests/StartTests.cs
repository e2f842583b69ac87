/*
 * Checks the boot sequence under a simulated clock: music starts only after a delay, then the main
 * menu loads with the overlay hidden, and the audio controller and loading screen carry over to
 * it; a later scene request shows the overlay until the next frame.
 */
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void Boot_WaitsThenPlaysMusicOnTheAudioControllerAndLoadsTheMenuWithoutOverlay()
    {
        Load("Preloader");
        LoadingScreen screen = (LoadingScreen)Object.FindObjectOfType(typeof(LoadingScreen));
        PersistentAudioController pac = (PersistentAudioController)Object.FindObjectOfType(typeof(PersistentAudioController));
        // The scene's controller must be a separate instance, not the resources asset itself.
        Assert.NotSame(Resources.Load(Launch.AudioControllerPath, typeof(PersistentAudioController)), pac);
        // Music is expected to begin between 0.06 and 0.12 simulated seconds.
        Host.Run(0.06f);
        Assert.False(pac.GetComponent<AudioSource>().isPlaying);

        Host.Run(0.06f);
        Assert.True(pac.GetComponent<AudioSource>().isPlaying);
        Assert.False(screen.GameLoadingScreen.active);

        Host.Frame();
        Assert.Equal("MainMenu", Application.loadedLevelName);
        Assert.Same(pac, PersistentAudioController.Instance);
        // The same loading screen object must survive the scene change.
        Assert.True(screen == Object.FindObjectOfType(typeof(LoadingScreen)));

        StateController.LoadNewScene(GameEnum.LevelEnum.Book);
        Assert.True(screen.GameLoadingScreen.active);
        Host.Frame();
        Assert.Equal("Book", Application.loadedLevelName);
        Assert.False(screen.GameLoadingScreen.active);
    }
}
