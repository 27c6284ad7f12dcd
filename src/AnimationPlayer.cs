using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;


namespace RolePlaying
{
    /// <summary>
    /// Mutable struct: a copy keeps its own frame index and timer, so PlayAnimation and Draw must
    /// run on the stored field, not on a copy.
    /// </summary>
    public struct AnimationPlayer
    {
        // Current animation and frame.
        private Animation animation;

        private int frameIndex;

        // The amount of time in seconds that the current frame has been shown for.
        private float time;

        public Animation Animation { get { return animation; } }

        public int FrameIndex { get { return frameIndex; } }

        /// <summary>
        /// Gets the origin of the current animation frame.
        /// </summary>
        public Vector2 Origin { get { return new Vector2(Animation.FrameWidth / 2.0f, Animation.FrameHeight); } }

        /// <summary>
        /// Begins or continues playback of an animation.
        /// </summary>
        public void PlayAnimation(Animation animation)
        {
            // If this animation is already running, do not restart it.
            if (Animation == animation)
                return;

            // Start the new animation.
            this.animation = animation;
            // A new animation always starts at frame 0 with a cleared timer.
            this.frameIndex = 0;
            this.time = 0.0f;
        }

        /// <summary>
        /// Advances the time position and draws the current frame of the animation.
        /// </summary>
        public void Draw(GameTime gameTime, SpriteBatch spriteBatch, Vector2 position, SpriteEffects spriteEffects)
        {
            // Draw requires PlayAnimation to have been called first.
            if (Animation == null)
                throw new NotSupportedException("No animation is currently playing.");

            // Process passing time..
            time += (float)gameTime.ElapsedGameTime.TotalSeconds;
            // A loop rather than an if, so a long tick can advance several frames at once, e.g.
            // 0.25 s with FrameTime 0.1 advances 2 frames and keeps 0.05 s.
            while (time > Animation.FrameTime)
            {
                time -= Animation.FrameTime;

                // Advance the frame index; looping or clamping as appropriate.
                if (Animation.IsLooping)
                {
                    // Looping wraps to the first frame, e.g. with 8 frames index 7 becomes 0.
                    frameIndex = (frameIndex + 1) % Animation.FrameCount;
                }
                else
                {
                    // A non-looping animation stops on its last frame and stays there until
                    // another animation is played.
                    frameIndex = Math.Min(frameIndex + 1, Animation.FrameCount - 1);
                }
            }

            // Calculate the source rectangle of the current frame.
            Rectangle source = new Rectangle(FrameIndex * Animation.Texture.Height, 0, Animation.Texture.Height, Animation.Texture.Height);

            // Draw the current frame.
            spriteBatch.Draw(Animation.Texture, position, source, Color.White, 0.0f, Origin, 1.0f, spriteEffects, 0.0f);
        }
    }
}
