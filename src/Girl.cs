/*
 * Defines an NPC whose Update does not move it. It tracks the player's distance, rate-limits a
 * greeting sound, pushes itself out of impassable tiles, and draws an idle or walking animation by
 * facing. The constructor sets level, position and name, then LoadContent loads the animations and
 * sound, sizes the collision box and picks a first facing through SelectAnotherWalkDirection.
 * Update runs collision handling, then sets WaitForPlayer and DisplayName from distance; Draw
 * reads those flags and the facing. The facing, sound, wait time and collision depth are static,
 * so all Girl instances share them.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace RolePlaying
{   
    class Girl: NPC
    {
        /// <summary>
        /// This field is static, so every Girl shares one facing. A reversal in HandleCollisions or
        /// a new pick by any one Girl changes the facing for all of them.
        /// </summary>
        public static FaceDirection direction = FaceDirection.Left;


        /// <summary>
        /// Static scratch value that holds the last tile overlap measured by HandleCollisions.
        /// </summary>
        static Vector2 distanceNPCTile;

        public int xDirection;
        public int yDirection;
        static SoundEffect helloSound;

        public string questText = "Hallo, hier ist der Herr Brenner!";

        static float waitTime = 0.0f;
        const float MaxWaitTime = 0.5f;
        const float MoveSpeed = 64.0f;

        public Girl(Level level, Vector2 position, String spriteSet, string name)
        {
            Level = level;
            Position = position;
            Name = name;
            typeNPC = KindOfNPC.Girl;
            WelcomeText = "Timo";
            LoadContent(spriteSet);
        }

        public override void LoadContent(String spriteSet)
        {
            // The spriteSet argument is replaced by a fixed folder, so every Girl loads the same
            // textures. The loads below append file names to this path.
            spriteSet = "Sprites/NPC" + "/" +"Girl" + "/" + "/";
            // Load animations.
            idleAnimation = new Animation(Level.Content.Load<Texture2D>(spriteSet + "standing"), 0.1f, true);
            walk_Animation = new Animation(Level.Content.Load<Texture2D>(spriteSet + "walk_left"), 0.1f, true);
            walk_upAnimation = new Animation(Level.Content.Load<Texture2D>(spriteSet + "walk_up"), 0.1f, true);
            walk_downAnimation = new Animation(Level.Content.Load<Texture2D>(spriteSet + "walk_down"), 0.1f, true);
            // helloSound is static, so each new Girl reloads it into the one shared field.
            helloSound = Level.Content.Load<SoundEffect>("Sounds/brenner");


            // Calculate bounds within texture size.            
            sprite.PlayAnimation(idleAnimation);

           
            // Collision box: 35% of the frame width, centred horizontally, and 70% of the frame
            // width tall, resting on the frame's bottom edge. A 64x64 frame gives width 22, left
            // 21, height 44 and top 20.
            int width = (int)(idleAnimation.FrameWidth * 0.35);
            int left = (idleAnimation.FrameWidth - width) / 2;
            int height = (int)(idleAnimation.FrameWidth * 0.7);
            int top = idleAnimation.FrameHeight - height;
            localBounds = new Rectangle(left, top, width, height);

            // Picks a first facing at load time, which always differs from the shared facing held
            // before the call.
            SelectAnotherWalkDirection(0);
        }

         public override void SelectAnotherWalkDirection(int elapsed)
        {
            Random xRandom = new Random();

            // The upper bound is exclusive, so the next change is 5 or 6 seconds away.
            timeToChangeView = elapsed + xRandom.Next(minTimeToCreateNewRandom, maxTimeToCreateNewRandom);
            lastTimeChangedView = elapsed;

            // The loop below compares against this saved value, so the new facing always differs
            // from the one held before the call.
            FaceDirection previousDir = direction;

            // Loops until the facing differs from the previous one; Next(0, 4) returns any of the
            // four FaceDirection values.
            while (previousDir == direction)
            {              
                    direction = (FaceDirection)xRandom.Next(0, 4);
            }

            // Wraps to match the Seconds clock, which returns to 0 each minute; e.g. 57 + 6 = 63
            // becomes 3.
            if (timeToChangeView > 59)
            {
                timeToChangeView -= 60;
            }
        }

        /// <summary>
        /// No velocity is applied here, so the Girl changes position only when HandleCollisions
        /// pushes her out of a tile. Collision runs first, then the distance checks set the flags
        /// that Draw reads.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            HandleCollisions();

            // Under 50 px sets WaitForPlayer and leaves DisplayName as it was. From 50 up to 70 px
            // shows the name. At 70 px or more both are cleared. For example, a player 60 px away
            // shows the name without pausing the Girl.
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
        /// Plays at most once per 10-second gap of whole seconds of game time.
        /// </summary>
        public override void SayHello(GameTime time)
        {
            // Compares whole seconds. With lastTimeSaidHello at 20, the sound next plays at second
            // 31, because 30 is not greater than 30.
            if ((int)time.TotalGameTime.TotalSeconds > lastTimeSaidHello + 10)
            {
                helloSound.Play();
                lastTimeSaidHello = (int)time.TotalGameTime.TotalSeconds;
            }
        }

        /// <summary>
        /// For each impassable tile the box overlaps, pushes the NPC out along the shallower axis
        /// and reverses the shared facing. Other non-passable kinds are measured but not acted on.
        /// </summary>
        public override void HandleCollisions()
        {
            // get our collision rect for the bot
            Rectangle npcBounds = this.BoundingRectangle;

            // figure out what tile locations we're overlapping
            int leftTile = (int)Math.Floor((float)npcBounds.Left / MapObject.Width);
            // Subtracting 1 after Ceiling keeps a right edge sitting exactly on a tile boundary
            // from counting the next tile; e.g. Right 128 with 64 px tiles gives tile 1, not 2.
            int rightTile = (int)Math.Ceiling(((float)npcBounds.Right / MapObject.Width)) - 1;
            // Applies the same floor and ceiling-minus-one rule on the vertical axis.
            int topTile = (int)Math.Floor((float)npcBounds.Top / MapObject.Height);
            int bottomTile = (int)Math.Ceiling(((float)npcBounds.Bottom / MapObject.Height)) - 1;

            // iterate through every tile that we could be overlapping and
            // check for collision
            for (int y = topTile; y <= bottomTile; y++)
            {
                for (int x = leftTile; x <= rightTile; x++)
                {                    
                    // make sure we're overlapping a wall
                    CollisionKind collision = this.Level.GetCollision(x, y);
                    MapObject tileObject = this.Level.GetKindOfObjectAt(x, y);

                    if (collision != CollisionKind.Passable)
                    {                       
                       
                        // determine intersectDepth, which is how far in which direction our 
                        var tileBounds = this.Level.GetBoundsOfObjectAt(x, y);

                        // The signed depth is the push that would separate the two rectangles; a
                        // zero depth is skipped below.
                        distanceNPCTile = RectangleExtensions.GetIntersectionDepth(npcBounds, tileBounds);                        

                        if (distanceNPCTile != Vector2.Zero)
                        {
                            float absDepthX = Math.Abs(distanceNPCTile.X);
                            float absDepthY = Math.Abs(distanceNPCTile.Y);
                                                               
                            #region collision pass
                            // Resolves along the axis of least penetration. A 3 px vertical and 10
                            // px horizontal overlap moves the NPC 3 px on Y.
                            if (absDepthY < absDepthX)
                            {
                                //Collision with object detected
                                if (collision == CollisionKind.Impassable)
                                {
                                    this.Position = new Vector2(this.Position.X, this.Position.Y + distanceNPCTile.Y);
                                    // Turns the shared facing to the opposite direction.
                                    switch (direction)
                                    {
                                        case FaceDirection.Up:
                                            direction = FaceDirection.Down;
                                            break;
                                        case FaceDirection.Down:
                                            direction = FaceDirection.Up;
                                            break;
                                        case FaceDirection.Left:
                                            direction = FaceDirection.Right;
                                            break;
                                        case FaceDirection.Right:
                                            direction = FaceDirection.Left;
                                            break;
                                      
                                    }
                                    // The bounds are refreshed so the remaining tiles in the loop
                                    // are tested against the corrected position.
                                    npcBounds = this.BoundingRectangle;                                    
                                }
                              
                            }
                            else if (absDepthY > absDepthX)
                            {
                                //Collision with object detected
                                if (collision == CollisionKind.Impassable)
                                {
                                    this.Position = new Vector2(this.Position.X + distanceNPCTile.X, this.Position.Y);
                                    switch (direction)
                                    {
                                        case FaceDirection.Up:
                                            direction = FaceDirection.Down;
                                            break;
                                        case FaceDirection.Down:
                                            direction = FaceDirection.Up;
                                            break;
                                        case FaceDirection.Left:
                                            direction = FaceDirection.Right;
                                            break;
                                        case FaceDirection.Right:
                                            direction = FaceDirection.Left;
                                            break;                                       
                                    }
                                    npcBounds = this.BoundingRectangle;
                                }
                                                      
                                }
                            else // the collision is subpixel (very common at higher resolutions)
                            {                                
                                // Equal depths on both axes push along X only, and the facing is
                                // kept.
                                if (collision == CollisionKind.Impassable)
                                {
                                    this.Position = new Vector2(this.Position.X + distanceNPCTile.X, this.Position.Y);
                                    npcBounds = this.BoundingRectangle;
                                }
                            }
                            #endregion
                        }
                    }
                }
            }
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

                // Right reuses the left-walking strip, mirrored by the flip; Up and Down have
                // their own strips.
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
