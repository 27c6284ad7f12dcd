/*
 * Describes a sprite-sheet animation: one texture holding its frames side by side, the seconds
 * each frame is shown, and whether playback wraps. AnimationPlayer reads these values to step
 * through frames and cut each one out.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace RolePlaying
{
    public class Animation
    {
        // All frames in the animation arranged horizontally.
        private Texture2D texture;

        private float frameTime;
        private bool isLooping;

        public Texture2D Texture { get { return texture; } }

        public float FrameTime { get { return frameTime; } }
        public bool IsLooping { get { return isLooping; } }

        /// <summary>
        /// Frames are treated as squares with side Texture.Height. A 384×64 strip gives 384 / 64 =
        /// 6 frames, and integer division drops any leftover columns.
        /// </summary>
        public int FrameCount { get { return Texture.Width / FrameWidth; } }
        public int FrameWidth { get { return Texture.Height; } }
        public int FrameHeight { get { return Texture.Height; } }

        public Animation(Texture2D texture, float frameTime, bool isLooping)
        {
            this.texture = texture;
            this.frameTime = frameTime;
            this.isLooping = isLooping;
        }

    }
}
