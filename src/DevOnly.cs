/*
 * Mutable static flags and counters shared across the game, with their defaults set here.
 */
namespace RolePlaying
{
    public static class DevOnly
    {
        public static bool kPressed = false;
        public static bool gPressed = false;
        public static float testLayer = 0.1f;
        public static int fireBallCount = 0;
    }
}
