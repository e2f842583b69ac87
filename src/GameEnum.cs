/// <summary>
/// Names the scenes passed to scene loading, including thirty season-and-episode levels, and one UI
/// event.
/// </summary>
public class GameEnum
{
    /// <summary>
    /// Values count up from 0 in declaration order, so inserting a member renumbers every member
    /// after it.
    /// </summary>
    public enum LevelEnum
    {

        MainMenu,
        Sequencer,
        AR,
        Book,
        Film,        
        MainTEST,
        DummyLevel,
        None,
        Preloader,
        level_s01e01,
        level_s01e02,
        level_s01e03,
        level_s01e04,
        level_s01e05,
        level_s01e06,
        level_s01e07,
        level_s01e08,
        level_s01e09,
        level_s01e10,
        level_s02e01,
        level_s02e02,
        level_s02e03,
        level_s02e04,
        level_s02e05,
        level_s02e06,
        level_s02e07,
        level_s02e08,
        level_s02e09,
        level_s02e10,
        level_s03e01,
        level_s03e02,
        level_s03e03,
        level_s03e04,
        level_s03e05,
        level_s03e06,
        level_s03e07,
        level_s03e08,
        level_s03e09,
        level_s03e10,
        WebMainMenu,
        BookReader,
        Intro
    };

    public enum UIEventEnum
    {
        FadeInComplete,
    }

}
