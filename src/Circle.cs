/*
 * A circle with a test for overlap against an axis-aligned rectangle.
 */
using Microsoft.Xna.Framework;

namespace RolePlaying
{
    public struct Circle
    {
        public Vector2 Center;
        public float Radius;

        public Circle(Vector2 position, float radius)
            : this()
        {
            Center = position;
            Radius = radius;
        }

        public bool Intersects(Rectangle rectangle)
        {
            // Clamping the centre into the rectangle gives the rectangle's nearest point.
            // Comparing squared distances avoids a square root, and a point exactly Radius away
            // does not count as a hit.
            Vector2 v = new Vector2(MathHelper.Clamp(Center.X, rectangle.Left, rectangle.Right),
                                           MathHelper.Clamp(Center.Y, rectangle.Top, rectangle.Bottom));

            Vector2 direction = Center - v;
            float distanceSquared = direction.LengthSquared();

            return (distanceSquared < Radius * Radius);
        }
    }
}
