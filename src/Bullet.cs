/*
 * A fireball projectile that flies in a straight line in one of four directions until it leaves
 * the level or has flown for more than twelve whole seconds. The constructor loads its sounds and
 * animations and plays the launch sound at once. Update moves it each frame and decides when it
 * ends, and Draw renders it with a flip chosen by its direction. Ending takes two steps: Destroy
 * or OnHit sets shallDestroy, and the next Draw turns that into isDestroyed.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace RolePlaying
{
    public class Bullet
    {
        // ################# Variables ######################

        Vector2 origin;
        SoundEffect createdSound = null;
        SoundEffect impactSound = null;
        Animation anim_explode;
        Animation anim_fly;
        AnimationPlayer sprite;
        Animation animation;
        Vector2 velocity;

        public FaceDirection fireDirection; // Fire direction

        public int attackPoints;
        /// <summary>
        /// Launch time in whole seconds of total game time; the fraction is truncated, so the
        /// lifetime check works in whole-second steps.
        /// </summary>
        int startFlightTime;
        public int flightDuration;

        int maxFlightTime = 10;

        // movement / animation
        const float MoveSpeed = 300.0f;
        Level level;
        public readonly Color Color = Color.Blue;
        /// <summary>
        /// Set only by Draw once shallDestroy is true, so a bullet is drawn once more after it is
        /// destroyed.
        /// </summary>
        public bool isDestroyed = false;
        public bool shallDestroy = false;
        public bool isLower = false;

        public Vector2 Position;    // Current world position
        public Level Level
        {
            get { return level; }
        }
        public Rectangle BoundingRectangle
        {
            get
            {
                // The corner is the world position minus the sprite origin, shifted by the local
                // bounds offset; Math.Round keeps a coordinate such as 10.6 from truncating to 10.
                int left = (int)Math.Round(Position.X - sprite.Origin.X) + localBounds.X;
                int top = (int)Math.Round(Position.Y - sprite.Origin.Y) + localBounds.Y;

                return new Rectangle(left, top, localBounds.Width, localBounds.Height);
            }
        }
        Rectangle localBounds;  // Rectangle bounds - bounds of the gameobject
        public Circle BoundingCircle
        {
            get
            {
                // The circle is centered on the bullet position rather than the sprite corner, and
                // its radius is a third of the map object width, so a width of 64 gives about
                // 21.33.
                return new Circle(Position, MapObject.Width / 3.0f);
            }
        }

        // ########################### Const. and Methods ###############################

        /// <summary>
        /// Constructor
        /// </summary>
        public Bullet(GameTime time, Level level, Vector2 position, NPC sender_npc, Player sender_player, FaceDirection direction)
        {
            // LoadContent reads Level.Content, so level must be stored before it is called.
            this.level = level;
            this.Position = position;
            this.fireDirection = direction;
            this.startFlightTime = (int)time.TotalGameTime.TotalSeconds;
            LoadContent();
            this.animation = this.anim_fly;
        }

        /// <summary>
        /// Loads the bullet sprite sheet and sound effect.
        /// </summary>
        public void LoadContent()
        {
            createdSound = this.Level.Content.Load<SoundEffect>("Sounds/FireballFired");
            impactSound = this.Level.Content.Load<SoundEffect>("Sounds/FireballHit");

            anim_explode = new Animation(Level.Content.Load<Texture2D>("Sprites/Bullets/Fireball/explosion"), 0.2f, false);
            anim_fly = new Animation(Level.Content.Load<Texture2D>("Sprites/Bullets/Fireball/fly"), 0.1f, true);

            createdSound.Play();
        }

        /// <summary>
        /// Destroy does not remove the bullet itself; it only flags it and starts the impact sound
        /// and the explosion animation.
        /// </summary>
        public void Destroy()
        {
            shallDestroy = true;
            impactSound.Play();
            sprite.PlayAnimation(anim_explode);
        }

        /// <summary>
        /// Moves and animates the bullet sprite.
        /// </summary>
        /// <param name="gameTime">The current GameTime</param>
        public void Update(GameTime gameTime)
        {
            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;

            // Time calculation for death
            this.flightDuration = (int)gameTime.TotalGameTime.TotalSeconds - this.startFlightTime;

            // there is only one animation for the bullet - thats why we dont need to 
            // check the animation that refers to the fire direction
            sprite.PlayAnimation(this.anim_fly);

            // Calculate the velociy of the bullet
            switch (this.fireDirection)
            {
                // Velocity is a per-frame step, not a speed: at 300 per second and a 1/60 s frame,
                // the bullet moves 5 pixels.
                case FaceDirection.Left:
                    this.velocity = new Vector2(-MoveSpeed * elapsed, 0);
                    break;
                case FaceDirection.Right:
                    this.velocity = new Vector2(MoveSpeed * elapsed, 0);
                    break;
                case FaceDirection.Up:
                    this.velocity = new Vector2(0, -MoveSpeed * elapsed);
                    break;
                case FaceDirection.Down:
                    this.velocity = new Vector2(0, MoveSpeed * elapsed);
                    break;
            }

            
            // Moving the position
            Position += velocity;

            // A position of exactly 0, or exactly the level width or height, counts as outside,
            // and any duration over 12 ends the flight.
            if ((this.Position.X <= 0 || this.Position.X >= this.level.lvlInfo.width ||
            this.Position.Y <= 0 || this.Position.Y >= this.level.lvlInfo.height) ||
            this.flightDuration > 12)
            {
                this.Destroy();
            }
        }

        /// <summary>
        /// Called when this bullet hits the player.
        /// </summary>
        public void OnHit(Player player)
        {
            // Destroy plays the impact sound.
            player.OnKilled();
            Destroy();
        }

        
        public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            // Right and Up draw the texture as loaded; Left mirrors it horizontally and Down
            // mirrors it vertically.
            SpriteEffects flipEffect = SpriteEffects.None;

            switch (fireDirection)
            {
                case FaceDirection.Right:
                    flipEffect = SpriteEffects.None;
                    break;
                case FaceDirection.Left:
                    flipEffect = SpriteEffects.FlipHorizontally;
                    break;
                case FaceDirection.Up:
                    flipEffect = SpriteEffects.None;
                    break;
                case FaceDirection.Down:
                    flipEffect = SpriteEffects.FlipVertically;
                    break;
            }


            // Drawing is skipped while the animation player holds no animation; the constructor
            // sets none on it, but Update does.
            if (sprite.Animation != null)
            {
                sprite.Draw(gameTime, spriteBatch, Position, flipEffect);
            }
            if (shallDestroy) { isDestroyed = true; }
        }
    }
}
