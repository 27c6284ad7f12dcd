/*
 * Defines a wandering NPC that walks in its facing at a fixed speed, picks a new random facing on
 * a whole-second schedule, and spawns a bullet ahead of itself every few seconds. Each Update
 * checks the schedule, resolves tile collisions from the last move, moves and fires unless the
 * player is close, then sets WaitForPlayer and DisplayName from distance for the next frame and
 * for Draw. LoadContent sizes the collision box and picks the first facing. The facing, greeting
 * sound, wait time and collision depth are static, so all Teachers share them.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace RolePlaying
{   
    class Teacher: NPC
    {
        /// <summary>
        /// This field is static, so all Teachers walk, fire and reverse with one shared facing.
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

        public Teacher(Level level, Vector2 position, String spriteSet, string name)
        {
            Level = level;
            Position = position;
            Name = name;
            typeNPC = KindOfNPC.Teacher;
            WelcomeText = "Timo";
            LoadContent(spriteSet);
        }

        public override void LoadContent(String spriteSet)
        {
            // The spriteSet argument is replaced by a fixed folder, and the file names below are
            // appended to it.
            spriteSet = "Sprites/NPC" + "/" +"Teacher" + "/" + "/";
            // Load animations.
            idleAnimation = new Animation(Level.Content.Load<Texture2D>(spriteSet + "standing"), 0.1f, true);
            walk_Animation = new Animation(Level.Content.Load<Texture2D>(spriteSet + "walk_left"), 0.1f, true);
            walk_upAnimation = new Animation(Level.Content.Load<Texture2D>(spriteSet + "walk_up"), 0.1f, true);
            walk_downAnimation = new Animation(Level.Content.Load<Texture2D>(spriteSet + "walk_down"), 0.1f, true);
            helloSound = Level.Content.Load<SoundEffect>("Sounds/brenner");


            // Calculate bounds within texture size.            
            sprite.PlayAnimation(idleAnimation);

           
            // Collision box: 35% of the frame width, centred, and 70% of the frame width tall,
            // resting on the frame bottom. An 80x80 frame gives width 28, left 26, height 56 and
            // top 24.
            int width = (int)(idleAnimation.FrameWidth * 0.35);
            int left = (idleAnimation.FrameWidth - width) / 2;
            int height = (int)(idleAnimation.FrameWidth * 0.7);
            int top = idleAnimation.FrameHeight - height;
            localBounds = new Rectangle(left, top, width, height);

            // Called with second 0, so the first change time is counted from the start of game
            // time.
            SelectAnotherWalkDirection(0);
        }

         public override void SelectAnotherWalkDirection(int elapsed)
        {
            Random xRandom = new Random();

            // The upper bound is exclusive: 5 or 6 seconds until the next facing change.
            timeToChangeView = elapsed + xRandom.Next(minTimeToCreateNewRandom, maxTimeToCreateNewRandom);
            // Records the second of this change. Update re-initialises it only while it is 0.
            lastTimeChangedView = elapsed;

            // The loop compares against this saved value, so the new facing always differs from
            // the one held before the call.
            FaceDirection previousDir = direction;

            // Repeats until the facing changes; Next(0, 4) draws any of the four FaceDirection
            // values.
            while (previousDir == direction)
            {              
                    direction = (FaceDirection)xRandom.Next(0, 4);
            }
        }

        /// <summary>
        /// Returns the offset from Position where a new bullet appears, 15 px ahead in the facing.
        /// A value outside the four cases gives no offset.
        /// </summary>
        private Vector2 GetDistanceForFireball()
        {
            switch (direction)
            {
                case FaceDirection.Left:
                    return new Vector2(-15, 0);
                case FaceDirection.Right:
                    return new Vector2(15, 0);
                case FaceDirection.Up:
                    return new Vector2(0, -15);
                case FaceDirection.Down:
                    return new Vector2(0, 15);
                default:
                    return new Vector2(0, 0);
            }
        }

        public override void Update(GameTime gameTime)
        {
            // Seconds since the last frame. This scales MoveSpeed so the speed is 64 px per second
            // at any frame rate, about 1.07 px per frame at 60 fps.
            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;

            // The constructor sets typeNPC to Teacher, so this scheduling block runs.
            if (typeNPC != KindOfNPC.Wizard)
            {

                // Zero acts as an unset marker and is filled with the current whole second.
                if (lastTimeChangedView == 0)
                {
                    lastTimeChangedView = (int)gameTime.TotalGameTime.TotalSeconds;
                }

                // timeToChangeView is an absolute whole-second count here, with no wrap at 60. The
                // facing changes once game time reaches it, and the next time is set 5 or 6
                // seconds later.
                if ((int)gameTime.TotalGameTime.TotalSeconds >= timeToChangeView)
                {
                    SelectAnotherWalkDirection((int)gameTime.TotalGameTime.TotalSeconds);
                }
            }

            // Runs before this frame's move, so it corrects the position reached on the previous
            // frame.
            HandleCollisions();

            // WaitForPlayer comes from the distance check at the end of the previous Update, so a
            // close player halts walking and firing from the next frame.
            if (WaitForPlayer == false)
            {
                Vector2 velocity = Vector2.Zero;

                switch (direction)
                {
                    case FaceDirection.Left:
                        velocity = new Vector2(-MoveSpeed * elapsed, 0);                        
                        break;

                    case FaceDirection.Right:
                        velocity = new Vector2(MoveSpeed * elapsed, 0);                       
                        break;
                    case FaceDirection.Up:
                        velocity = new Vector2(0, -MoveSpeed * elapsed);                        
                        break;
                    case FaceDirection.Down:
                        velocity = new Vector2(0, MoveSpeed * elapsed);                       
                        break;

                }

                Position = this.Position + velocity;

                // Fires at most once per 3-second gap of whole seconds of game time.
                if ((int)gameTime.TotalGameTime.TotalSeconds > lastTimeFireballShot + 3 && typeNPC != KindOfNPC.Wizard)
                {

                    // Worked case: with the last shot at second 10, second 14 is the first to pass
                    // 14 > 13, so shots are at least 4 whole seconds apart.
                    lastTimeFireballShot = (int)gameTime.TotalGameTime.TotalSeconds;
                    // Spawns the bullet 15 px ahead along the current facing and adds it to the
                    // level's bullet list.
                    Bullet newBullet = new Bullet(gameTime, Level, Position + GetDistanceForFireball(), this, null, direction);

                    Level.bulletsInThisLevel.Add(newBullet);
                }                                               
                
            }

            // Under 50 px sets WaitForPlayer and leaves DisplayName unchanged. From 50 up to 70 px
            // shows the name and lets the Teacher walk. At 70 px or more both flags are cleared.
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

        public override void SayHello(GameTime time)
        {
            // Greeting gated to once per 10-second gap of whole seconds of game time.
            if ((int)time.TotalGameTime.TotalSeconds > lastTimeSaidHello + 10)
            {
                // With lastTimeSaidHello at 0, the first greeting can play from second 11 onward.
                helloSound.Play();
                lastTimeSaidHello = (int)time.TotalGameTime.TotalSeconds;
            }
        }

        /// <summary>
        /// For each impassable tile the box overlaps, pushes the Teacher out along the shallower
        /// axis and reverses the shared facing, so the next move leads away. Other non-passable
        /// kinds are measured but left alone.
        /// </summary>
        public override void HandleCollisions()
        {
            // get our collision rect for the bot
            Rectangle npcBounds = this.BoundingRectangle;

            // figure out what tile locations we're overlapping
            int leftTile = (int)Math.Floor((float)npcBounds.Left / MapObject.Width);
            // Subtracting 1 after Ceiling keeps an edge lying exactly on a tile line from counting
            // the next tile. A Right edge of 192 with 64 px tiles gives tile 2, not 3.
            int rightTile = (int)Math.Ceiling(((float)npcBounds.Right / MapObject.Width)) - 1;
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

                        distanceNPCTile = RectangleExtensions.GetIntersectionDepth(npcBounds, tileBounds);                        

                        if (distanceNPCTile != Vector2.Zero)
                        {
                            float absDepthX = Math.Abs(distanceNPCTile.X);
                            float absDepthY = Math.Abs(distanceNPCTile.Y);
                                                               
                            #region collision pass
                            // Resolves along the axis of least penetration. An overlap of 4 px on
                            // Y and 12 px on X moves the Teacher 4 px vertically.
                            if (absDepthY < absDepthX)
                            {
                                //Collision with object detected
                                if (collision == CollisionKind.Impassable)
                                {
                                    this.Position = new Vector2(this.Position.X, this.Position.Y + distanceNPCTile.Y);
                                    // Reversing the facing makes the next Update walk back out,
                                    // away from the tile.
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
                                    // The bounds are refreshed so the remaining tiles are tested
                                    // against the corrected position.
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

                // Right reuses the left-walking strip, mirrored by the flip; Up and Down use their
                // own strips.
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
