namespace ObsaVia.FiveChess.Logic.AI
{
    /// <summary>
    /// AI settings: SearchDeep is the negamax depth (the menu sets 4, 6 or 8), Opening whether the
    /// computer's first stone comes from the opening book.
    /// </summary>
    public static class Config
    {
        public static int SearchDeep = 4;
        public static bool Opening = true;
    }
}
