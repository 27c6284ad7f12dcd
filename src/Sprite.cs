/*
 * A component that draws one texture untinted at its position and does nothing on Update.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace RolePlaying
{
    public class Sprite : Component
    {
        protected Texture2D _texture;

        public Vector2 Position { get; set; }

        public Rectangle Rectangle
        {
            get
            {
                // Position is truncated toward zero, so 10.9 becomes 10, and the size is always
                // the full texture.
                return new Rectangle((int)Position.X, (int)Position.Y, _texture.Width, _texture.Height);
            }
        }

        public override void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(_texture, Position, Color.White);
        }

        public Sprite(Texture2D texture)
        {
            _texture = texture;
        }

        public override void Update(GameTime gameTime)
        {

        }
    }
}
