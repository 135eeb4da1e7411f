/// <summary>
/// Names each popup screen, from settings and shop to pause, game over, revive and redeem.
/// </summary>
public enum Popup
{
    Setting,

    RateUs,

    PreparePlay,

    ShopContainer,

    ConfirmPopup,

    Pause,

    GameOver,

    ReviveUI,

    Redeem
}
