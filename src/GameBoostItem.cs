/// <summary>
/// Static hook for the coin magnet boost; UseCoinMagnet has an empty body.
/// </summary>
public static class GameBoostItem
{
    public static void UseCoinMagnet()
    {
    }
}
