/// <summary>
/// Supplies the one leaderboard identifier, the turns board, through a getter returning a constant
/// string.
/// </summary>
public static class Leaderboards
{
    public static string Turns
    {
        get { return "LEADERBOARD_ID_TURNS"; }
    }
}
