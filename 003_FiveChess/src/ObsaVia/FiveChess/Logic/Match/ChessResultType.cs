namespace ObsaVia.FiveChess.Logic.Match
{
    /// <summary>
    /// The winner code MainLoopBehaviour.ShowResult passes on: 0 the player, 1 the computer, 2 a
    /// draw.
    /// </summary>
    public enum ChessResultType
    {
        Victory = 0,
        Defeat = 1,
        Dogfall = 2
    }
}
