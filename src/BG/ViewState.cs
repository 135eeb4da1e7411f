/*
 * Enumerates four view states, with Intro as the default zero value.
 */
namespace BG
{
    public enum ViewState
    {
        Intro,
        MainMenu,
        Gameplay,
        Tutorial
    }
}
