/*
 * Declares AiToastType, whose leading None makes each event's numeric value one above its
 * AIFeedbackType twin, and ChessType with None, Black and White.
 */
namespace ObsaVia.FiveChess.Logic
{
    public enum AiToastType
    {
        None,
        Start,
        TurnPlayer,
        TurnAI,
        ShortTime,
        LongTime,
        Tired,
        Three,
        Four,
        ThreePlayer,
        FourPlayer,
        Back,
        BackMany,
        GiveUp,
        Uncertain,
        Victory,
        Failure,
        Dogfall
    }
    public enum ChessType
    {
        None,Black,White
    }    
}
