/*
 * Defines an NPC that stays where it was placed. It faces down, sets WaitForPlayer and DisplayName
 * from the player's distance, and rate-limits a greeting sound. LoadContent loads the animations
 * and sound, sizes the collision box and fixes the facing at Down. SelectAnotherWalkDirection and
 * HandleCollisions do nothing, so no schedule or tile push changes it. Draw shows the idle strip
 * while the player is close or play is halted, and the walk-down strip otherwise.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace RolePlaying
{   
    class Wizard: NPC
    {
        /// <summary>
        /// This static facing is shared by all Wizards and is set to Down in LoadContent.
        /// </summary>
        public static FaceDirection direction = FaceDirection.Left;


        static Vector2 distanceNPCTile;

        public int xDirection;
        public int yDirection;
        static SoundEffect helloSound;

        public string questText = "Hallo, hier ist der Herr Brenner!";

        static float waitTime = 0.0f;
        const float MaxWaitTime = 0.5f;
        const float MoveSpeed = 64.0f;

        public Wizard(Level level, Vector2 position, String spriteSet, string name)
        {
            Level = level;
            Position = position;
            Name = name;
            typeNPC = KindOfNPC.Teacher;
            // Shown in the quest frame when the player is near; the HUD cannot draw a null text.
            WelcomeText = questText;
            LoadContent(spriteSet);
        }

        public override void LoadContent(String spriteSet)
        {
            // The spriteSet argument is replaced by a fixed folder, and the file names below are
            // appended to it.
            spriteSet = "Sprites/NPC" + "/" +"Wizard" + "/" + "/";
            // Load animations.
            idleAnimation = new Animation(Level.Content.Load<Texture2D>(spriteSet + "standing"), 0.1f, true);
            walk_Animation = new Animation(Level.Content.Load<Texture2D>(spriteSet + "walk_left"), 0.1f, true);
            walk_upAnimation = new Animation(Level.Content.Load<Texture2D>(spriteSet + "walk_up"), 0.1f, true);
            walk_downAnimation = new Animation(Level.Content.Load<Texture2D>(spriteSet + "walk_down"), 0.1f, true);
            helloSound = Level.Content.Load<SoundEffect>("Sounds/brenner");


            // Calculate bounds within texture size.            
            sprite.PlayAnimation(idleAnimation);

           
            // Collision box: 35% of the frame width, centred, and 70% of the frame width tall,
            // resting on the frame bottom. A 64x64 frame gives 22 wide at left 21, 44 tall at top
            // 20.
            int width = (int)(idleAnimation.FrameWidth * 0.35);
            int left = (idleAnimation.FrameWidth - width) / 2;
            int height = (int)(idleAnimation.FrameWidth * 0.7);
            int top = idleAnimation.FrameHeight - height;
            localBounds = new Rectangle(left, top, width, height);

            // With nothing in this class changing it afterwards, the non-waiting state draws the
            // walk-down strip.
            direction = FaceDirection.Down;
        }
        /// <summary>
        /// Does nothing, so the facing set in LoadContent stays.
        /// </summary>
        public override void SelectAnotherWalkDirection(int elapsed)
        {
            
        }

        /// <summary>
        /// Only the proximity flags are updated. No velocity or collision pass is applied, so
        /// Position keeps its constructor value.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            Vector2 distancePlayerNpc = Level.Player.Position - Position;

            if (distancePlayerNpc.Length() < 50)
            {
                WaitForPlayer = true;
                //npc collides with player

            }
            else if (distancePlayerNpc.Length() < 70)
            {
                WaitForPlayer = false;
                DisplayName = true;                     
            }
            else
            {
                WaitForPlayer = false;
                DisplayName = false;
            }      
                
        }

        /// <summary>
        /// Same 10-second gate of whole seconds of game time as the other NPCs.
        /// </summary>
        public override void SayHello(GameTime time)
        {
            // With lastTimeSaidHello at 5, the next greeting plays at second 16.
            if ((int)time.TotalGameTime.TotalSeconds > lastTimeSaidHello + 10)
            {
                helloSound.Play();
                lastTimeSaidHello = (int)time.TotalGameTime.TotalSeconds;
            }
        }

        /// <summary>
        /// Empty, so the Wizard is never pushed out of tiles.
        /// </summary>
        public override void HandleCollisions()
        {
            
                
        }

        public override void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            SpriteEffects flip = SpriteEffects.None;

            // Stand still when the game is paused or while waiting for the player.
            if (!Level.Player.IsAlive || Level.ReachedExit ||
                Level.TimeRemaining == TimeSpan.Zero || waitTime > 0.0f || WaitForPlayer == true)
            {
                sprite.PlayAnimation(idleAnimation);
            }
            else
            {

                flip = SpriteEffects.None;

                // With the facing left at Down, this picks walk_downAnimation and no flip.
                switch (direction)
                {
                    case FaceDirection.Right:
                        flip = SpriteEffects.FlipHorizontally;
                        sprite.PlayAnimation(walk_Animation);
                        break;
                        
                    case FaceDirection.Left:
                        sprite.PlayAnimation(walk_Animation);
                        break;
                    case FaceDirection.Up:
                        sprite.PlayAnimation(walk_upAnimation);
                        break;
                    case FaceDirection.Down:
                        sprite.PlayAnimation(walk_downAnimation);
                        break;
                   
                }
            }
            
            // Draw facing the way the npc is moving.
            if (sprite.Animation != null)
                sprite.Draw(gameTime, spriteBatch, Position, flip);
        }       

   
       
    }
}
