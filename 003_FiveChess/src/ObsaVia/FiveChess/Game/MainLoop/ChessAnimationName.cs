/*
 * Maps each chess animation kind to the clip name string under which MainLoopResource registers
 * clips on a piece's Animation component and later plays them.
 */
namespace ObsaVia.FiveChess.Game.MainLoop
{
    public static class ChessAnimationName
    {
        public enum Name
        {
            Dogfall,
            Drop,
            Failure,
            Hover,
            Idle,
            Victory
        }

        /// <summary>
        /// The strings match the names SetAnimations passes to AddClip, so Name.Failure finds the
        /// clip loaded from actionLost. A value outside the enum falls to the default branch.
        /// </summary>
        public static string GetName(Name name)
        {
            switch (name)
            {
                case Name.Dogfall:
                    return "Dogfall";
                case Name.Drop:
                    return "Drop";
                case Name.Failure:
                    return "Failure";
                case Name.Hover:
                    return "Hover";
                case Name.Idle:
                    return "Idle";
                case Name.Victory:
                    return "Victory";
                default:
                    return "";
            }
        }
    }
}
