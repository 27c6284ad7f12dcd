using Microsoft.Xna.Framework;

namespace RolePlaying
{
    /// <summary>
    /// Identifies how the player can interact with the dropped object.
    /// </summary>
    public struct MapObject
    {
        public CollisionKind Collision;
        public KindOfObject typeOfObject;
        public int X;
        public int Y;

        /// <summary>
        /// Width of tile in world space in pixels
        /// </summary>
        public const int Width = 64;

        /// <summary>
        /// Width height of tile in world space in pixels
        /// </summary>
        public const int Height = 64;

        /// <summary>
        /// Width and height size of tile in world space in pixels
        /// </summary>
        public static readonly Vector2 Size = new Vector2(Width, Height);

        /// <summary>
        /// Constructs a new tile.
        /// </summary>
        public MapObject(CollisionKind collision, KindOfObject objectType, int x, int y)
        {
            // A struct, so a tile lookup always yields a value and never null.
            Collision = collision;
            typeOfObject = objectType;
            X = x;
            Y = y;
        }
    }
}
