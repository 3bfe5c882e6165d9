/*
 * Enums for which side moves first, and for the turn or game-over state.
 */
namespace ObsaVia.FiveChess.Game
{
    public enum FirstGo
    {
        PlayerFirst, PcFirst
    }

    public enum State
    {
        PlayerGo,ComputerGo,Over
    }
}
