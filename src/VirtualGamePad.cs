using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;

namespace RolePlaying
{
    /// <summary>
    /// On-screen gamepad for touch screens: an arrow left and one right at the bottom-left, the A
    /// button at the bottom-right. Its buttons are merged into player one's gamepad state, and it
    /// fades out while the player moves.
    /// </summary>
    public class VirtualGamePad
    {
        // Distance of the buttons from the screen edges, in the virtual base area.
        private const int Margin = 40;

        // Seconds the player must stand still before the pad fades back in, and the length of a
        // fade.
        private const float SecondsUntilFadeIn = 3.0f;
        private const float FadeTime = 0.5f;

        private Vector2 baseScreenSize;
        private Matrix inverseTransformation;
        private Texture2D texture;

        private float secondsSinceMoving = SecondsUntilFadeIn;
        private float opacity = 1.0f;

        /// <summary>
        /// globalTransformation scales the virtual base area to the back buffer.
        /// </summary>
        public VirtualGamePad(Vector2 baseScreenSize, Matrix globalTransformation, Texture2D texture)
        {
            this.baseScreenSize = baseScreenSize;
            this.inverseTransformation = Matrix.Invert(globalTransformation);
            this.texture = texture;
        }

        // The three button areas in the virtual base area, each the size of the texture.
        private Rectangle LeftArrow
        {
            get { return new Rectangle(Margin, (int)baseScreenSize.Y - Margin - texture.Height, texture.Width, texture.Height); }
        }

        private Rectangle RightArrow
        {
            get { return new Rectangle(2 * Margin + texture.Width, LeftArrow.Y, texture.Width, texture.Height); }
        }

        private Rectangle ButtonA
        {
            get { return new Rectangle((int)baseScreenSize.X - Margin - texture.Width, LeftArrow.Y, texture.Width, texture.Height); }
        }

        /// <summary>
        /// Returns the real pad's state with the buttons that a Pressed or Moved touch lies on added
        /// to it; touch positions are in back buffer pixels.
        /// </summary>
        public GamePadState GetState(TouchCollection touchState, GamePadState gamePadState)
        {
            Buttons buttons = 0;

            foreach (TouchLocation touch in touchState)
            {
                if (touch.State != TouchLocationState.Pressed && touch.State != TouchLocationState.Moved)
                    continue;

                Vector2 position = Vector2.Transform(touch.Position, inverseTransformation);
                Point point = new Point((int)position.X, (int)position.Y);

                if (LeftArrow.Contains(point))
                    buttons |= Buttons.DPadLeft;
                if (RightArrow.Contains(point))
                    buttons |= Buttons.DPadRight;
                if (ButtonA.Contains(point))
                    buttons |= Buttons.A;
            }

            // The real pad's buttons pass through as they are.
            foreach (Buttons button in Enum.GetValues(typeof(Buttons)))
            {
                if (gamePadState.IsButtonDown(button))
                    buttons |= button;
            }

            return new GamePadState(gamePadState.ThumbSticks.Left, gamePadState.ThumbSticks.Right,
                gamePadState.Triggers.Left, gamePadState.Triggers.Right, buttons);
        }

        /// <summary>
        /// Fades the pad out; it comes back once the player has stood still for a while.
        /// </summary>
        public void NotifyPlayerIsMoving()
        {
            secondsSinceMoving = 0.0f;
        }

        public void Update(GameTime gameTime)
        {
            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;
            secondsSinceMoving += elapsed;

            float step = elapsed / FadeTime;
            if (secondsSinceMoving < SecondsUntilFadeIn)
                opacity = Math.Max(opacity - step, 0.0f);
            else
                opacity = Math.Min(opacity + step, 1.0f);
        }

        /// <summary>
        /// Draws into a batch that scales the base area to the back buffer.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch)
        {
            DrawButton(spriteBatch, LeftArrow, -MathHelper.PiOver2);
            DrawButton(spriteBatch, RightArrow, MathHelper.PiOver2);
            DrawButton(spriteBatch, ButtonA, 0.0f);
        }

        private void DrawButton(SpriteBatch spriteBatch, Rectangle area, float rotation)
        {
            Vector2 center = new Vector2(area.Center.X, area.Center.Y);
            Vector2 origin = new Vector2(texture.Width / 2.0f, texture.Height / 2.0f);

            spriteBatch.Draw(texture, center, null, Color.White * opacity, rotation, origin, 1.0f, SpriteEffects.None, 0.0f);
        }
    }
}
