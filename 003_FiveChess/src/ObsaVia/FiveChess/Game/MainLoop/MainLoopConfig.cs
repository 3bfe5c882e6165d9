/*
 * Game-wide constants and mutable static settings, such as the win count, a cross layer name and a
 * raycast distance.
 */
namespace ObsaVia.FiveChess.Game.MainLoop
{
    public static class MainLoopConfig
    {
        public const int MaxUndoSteps = 999;
        public static int RetractCount = 0;
        public static int UncertainTime = 20;
        public static int FiveChessWinCount = 5;
        public static string CrossLayerName = "layer_chess";
        public static float RaycastDistance = 2000f;
    }
}
