namespace ObsaVia.FiveChess.Logic.AI
{
    /// <summary>
    /// The value a point holds on the AI's board: 0 is empty, 1 the computer's stone, 2 the
    /// player's.
    /// </summary>
    public static class Role
    {
        public const int Com = 1;
        public const int Hum = 2;

        internal static int Reverse(int role)
        {
            return role == Com ? Hum : Com;
        }
    }
}
