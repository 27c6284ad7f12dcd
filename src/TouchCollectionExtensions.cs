using Microsoft.Xna.Framework.Input.Touch;

namespace RolePlaying
{
    /// <summary>
    /// Extension methods for the TouchCollection struct.
    /// </summary>
    public static class TouchCollectionExtensions
    {
        /// <summary>
        /// Checks to see whether any touch location is pressed or moved.
        /// </summary>
        public static bool AnyTouch(this TouchCollection touchState)
        {
            // An empty collection returns false. Released and Invalid touches never count.
            foreach (TouchLocation tl in touchState)
            {
                if (tl.State == TouchLocationState.Pressed || tl.State == TouchLocationState.Moved)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
