/*
 * Controls the top-down player: each Update reads keys into per-frame movement, attack and
 * inventory flags, applies acceleration, drag and a speed cap, resolves overlaps against the
 * level's tiles, then picks an animation and a facing direction. Draw renders the current
 * animation and a helmet texture chosen for that facing. Collision handling relies on the
 * GetIntersectionDepth extension defined below, which returns a signed push-out vector for two
 * overlapping rectangles. The constructor must store the level before loading content, because all
 * textures and sounds come from the level's content manager.
 */
#region Using Statements

using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

#endregion Using Statements

namespace RolePlaying
{
    /// <summary>
    /// Our fearless adventurer!
    /// </summary>
    public class Player
    {
        #region Animation
        public Animation idleAnimation;
        private Animation runAnimation;
        private Animation jumpAnimation;
        private Animation celebrateAnimation;
        private Animation dieAnimation;
        private Animation walk_upAnimation;
        private Animation walk_downAnimation;
        private Animation attackAnimation;
        private AnimationPlayer sprite;
        /// <summary>
        /// Kept between frames and changed only when horizontal velocity is non-zero, so the sprite
        /// keeps its last left or right orientation while standing or moving vertically.
        /// </summary>
        SpriteEffects flip = SpriteEffects.None;
        #endregion

        #region Sound
        private SoundEffect killedSound;
        private SoundEffect jumpSound;
        private SoundEffect fallSound;
        #endregion

        #region Armory

        /// <summary>
        /// Facing-specific textures taken from the armor items by SelectTexturesToDraw on every
        /// Update.
        /// </summary>
        Texture2D helmetDraw;
        Texture2D chestPlateDraw;
        Texture2D legginsDraw;
        Texture2D bootsDraw;

        /// <summary>
        /// The helmet is reassigned from Global.armorList[0] on every Update, just before the
        /// textures are chosen.
        /// </summary>
        ArmorItem helmet;
        ArmorItem leggins;
        ArmorItem boots;
        ArmorItem chestPlate;

        #endregion

        #region Data

        Level level;

        public Level Level
        {
            get { return level; }
        }

        /// <summary>
        /// Cleared by OnKilled and set again by Reset; while false, Update stops choosing
        /// animations, so the die animation keeps playing.
        /// </summary>
        public bool IsAlive
        {
            get;
            private set;
        }

        /// <summary>
        /// Recomputed on every HandleCollisions pass: true when any tile under the bounding box is
        /// a chest.
        /// </summary>
        public bool IsNearChest
        {
            get;
            set;
        }

        public bool ShallShowInventory
        {
            get;
            set;
        }
        /// <summary>
        /// Position in world space of the bottom center of this player.
        /// </summary>
        public Vector2 Position
        {
            get;
            set;
        }

        Vector2 velocity;

        /// <summary>
        /// Gets or sets the current velocity.
        /// </summary>
        public Vector2 Velocity
        {
            get { return velocity; }
            set { velocity = value; }
        }

        float previousBottom;

        #endregion

        #region Inventory

        public float depth = 0.0f;
        public ViewDirection viewDir = ViewDirection.Down;

        /// <summary>
        /// A null entry marks an empty slot; every helper below scans all Global.INVENTORY_SIZE
        /// slots.
        /// </summary>
        GameObject[] Inventory = new GameObject[Global.INVENTORY_SIZE];
        public void ClearInventory()
        {
            for (int i = 0; i < Global.INVENTORY_SIZE; i++)
            {
                Inventory[i] = null;
            }
        }

        /// <summary>
        /// Returns the lowest empty index, or 0 when no slot is empty, so callers must check
        /// FreeSpaceInInv first, as AddToInventory does.
        /// </summary>
        public int FirstFreeInvSlot()
        {
            for (int i = 0; i < Global.INVENTORY_SIZE; i++)
            {
                if (Inventory[i] == null)
                    return i;
            }
            return 0;
        }

        public int FreeSpaceInInv()
        {
            int counter = 0;
            for (int i = 0; i < Global.INVENTORY_SIZE; i++)
            {
                if (Inventory[i] == null)
                    counter++;
            }
            return counter;
        }

        /// <summary>
        /// Matches by type only and returns the first matching slot or -1. The search runs only
        /// when the inventory is neither empty nor full, so a full inventory also yields -1.
        /// </summary>
        public int InvContainsItem(GameObject check)
        {
            if (FreeSpaceInInv() > 0 && FreeSpaceInInv() < Global.INVENTORY_SIZE)
            {
                for (int i = 0; i < Global.INVENTORY_SIZE; i++)
                {
                    if (Inventory[i] != null)
                    {
                        if (Inventory[i].type == check.type)
                            return i;
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// Returns true only when the item goes into a new slot. Stacking onto an existing slot of
        /// the same type adds count but returns false, and a full inventory returns false with
        /// nothing changed.
        /// </summary>
        public bool AddToInventory(GameObject itemToAdd, int count)
        {
            int i = InvContainsItem(itemToAdd);
            if (i == -1)
            {
                if (FreeSpaceInInv() > 0)
                {
                    Inventory[FirstFreeInvSlot()] = itemToAdd;
                    return true;
                }
            }
            else
            {
                Inventory[i].count += count;
            }
            return false;
        }

        KeyState lastInvKeyState = KeyState.Up;
        KeyState lastAttackKeyState = KeyState.Up;
        bool pressedInvKey = false;
        bool pressedAttackKey = false;
        int invPressCounter = 0;
        int attackPressCounter = 0;

        #endregion

        #region Movement

        // Constants for controling horizontal movement
        private const float MoveAcceleration = 13000.0f;
        private const float MaxMoveSpeed = 1750.0f;
        /// <summary>
        /// At 60 frames per second (elapsed about 0.0167 s), full input adds about 217 per frame,
        /// and the drag brings speed to a steady v = (v + 217) * 0.48, about 200 pixels per second.
        /// That is roughly 3 pixels per frame, well under MaxMoveSpeed.
        /// </summary>
        private const float GroundDragFactor = 0.48f;

        /// <summary>
        /// Set by GetInput to -1, 0 or 1 for this frame and cleared at the end of Update.
        /// </summary>
        float movement_X;
        float movement_Y;

        /// <summary>
        /// True while E is held; the attack animation is used only when the player is not moving.
        /// </summary>
        bool shallAttack;

        /// <summary>
        /// Overwritten for each non-passable tile checked, so after a pass it holds the depth for
        /// the last such tile.
        /// </summary>
        public Vector2 distancePlayerTile;

        #endregion

        #region Collision Detection

        /// <summary>
        /// Gets a rectangle which bounds this player in world space.
        /// </summary>
        public Rectangle BoundingRectangle
        {
            get
            {
                // Position minus the sprite origin gives the frame's top-left corner, and
                // localBounds then offsets to the smaller hit box inside the frame.
                int left = (int)Math.Round(Position.X - sprite.Origin.X) + localBounds.X;
                int top = (int)Math.Round(Position.Y - sprite.Origin.Y) + localBounds.Y;

                return new Rectangle(left, top, localBounds.Width, localBounds.Height);
            }
        }

        Rectangle localBounds;

        #endregion

        #region Initialization


        /// <summary>
        /// Constructors a new player.
        /// </summary>
        public Player(Level level, Vector2 position)
        {
            // The level must be set first because LoadContent reads Level.Content, and LoadContent
            // must run before Reset, which plays idleAnimation.
            this.level = level;

            LoadContent();

            Reset(position);
        }

        /// <summary>
        /// Loads the player sprite sheet and sounds.
        /// </summary>
        public void LoadContent()
        {
            // Load animated textures.
            idleAnimation = new Animation(Level.Content.Load<Texture2D>("Sprites/Player/standing"), 0.1f, true);
            runAnimation = new Animation(Level.Content.Load<Texture2D>("Sprites/Player/walk_left"), 0.1f, true);
            walk_upAnimation = new Animation(Level.Content.Load<Texture2D>("Sprites/Player/walk_up"), 0.1f, true);
            walk_downAnimation = new Animation(Level.Content.Load<Texture2D>("Sprites/Player/walk_down"), 0.1f, true);
            jumpAnimation = new Animation(Level.Content.Load<Texture2D>("Sprites/Player/Jump"), 0.1f, false);
            celebrateAnimation = new Animation(Level.Content.Load<Texture2D>("Sprites/Player/Celebrate"), 0.1f, false);
            dieAnimation = new Animation(Level.Content.Load<Texture2D>("Sprites/Player/Die"), 0.1f, false);
            attackAnimation = new Animation(Level.Content.Load<Texture2D>("Sprites/Player/attacke"), 0.05f, false);


            // The hit box is 40% of the frame width, centred horizontally and aligned to the frame
            // bottom. For a 64 by 64 frame: width 25, left (64 - 25) / 2 = 19, height 51, top 13.
            int width = (int)(idleAnimation.FrameWidth * 0.4);
            int left = (idleAnimation.FrameWidth - width) / 2;
            // The height is derived from FrameWidth, not FrameHeight.
            int height = (int)(idleAnimation.FrameWidth * 0.8);
            int top = idleAnimation.FrameHeight - height;
            localBounds = new Rectangle(left, top, width, height);

            // Load sounds.
            killedSound = Level.Content.Load<SoundEffect>("Sounds/PlayerKilled");
            jumpSound = Level.Content.Load<SoundEffect>("Sounds/PlayerJump");
            fallSound = Level.Content.Load<SoundEffect>("Sounds/PlayerFall");
        }

        /// <summary>
        /// Resets the player to life.
        /// </summary>
        /// <param name="position">The position to come to life at.</param>
        public void Reset(Vector2 position)
        {
            Position = position;
            Velocity = Vector2.Zero;
            IsAlive = true;
            // Velocity is zeroed so no momentum carries over from before the reset.
            sprite.PlayAnimation(idleAnimation);
        }

        #endregion

        #region Update

        /// <summary>
        /// Handles input, performs physics, and animates the player sprite.
        /// </summary>
        /// <remarks>
        /// We pass in all of the input states so that our game is only polling the hardware
        /// once per frame. We also pass the game's orientation because when using the accelerometer,
        /// we need to reverse our motion when the orientation is in the LandscapeRight orientation.
        /// </remarks>
        public void Update(GameTime gameTime,
                           KeyboardState keyboardState,
                           GamePadState gamePadState,
                           AccelerometerState accelState,
                           DisplayOrientation orientation)
        {
            // Order matters: input sets movement_X and movement_Y, physics consumes them, and the
            // animation choice below reads both the new velocity and movement_Y.
            GetInput(keyboardState, gamePadState, accelState, orientation);

            ApplyPhysics(gameTime);

            helmet = Global.armorList[0];


            if (IsAlive)
            {
                // Horizontal motion takes precedence over vertical. A speed above 0.02 counts as
                // moving, and left or right facing follows the sign of the velocity.
                if (Math.Abs(Velocity.X) - 0.02f > 0f)
                {          
                    sprite.PlayAnimation(runAnimation);
                    if (Velocity.X > 0f)
                    {
                        viewDir = ViewDirection.Right;
                    }
                    else if (Velocity.X < 0f)
                    {
                        viewDir = ViewDirection.Left;
                    }
                    
                }
                else if (Math.Abs(Velocity.Y) - 0.02f > 0f)
                {
                    // The vertical animation is chosen from this frame's input rather than from
                    // velocity, so vertical drift with no key held keeps the previous animation.
                    if (movement_Y == -1f)
                    {
                        sprite.PlayAnimation(walk_upAnimation);
                        viewDir = ViewDirection.Up;
                    }
                    else if (movement_Y == 1f)
                    {
                        sprite.PlayAnimation(walk_downAnimation);
                        viewDir = ViewDirection.Down;
                    }
                }
                else if (shallAttack)
                {
                    sprite.PlayAnimation(attackAnimation);
                }
                else
                {
                    sprite.PlayAnimation(idleAnimation);
                    // Standing still always resets the facing to Down, even after moving left,
                    // right or up.
                    viewDir = ViewDirection.Down;
                }
            }

            // Runs after the facing is settled, so Draw uses textures that match this frame's
            // direction.
            SelectTexturesToDraw(viewDir);

            // Clear input.
            movement_X = 0f;
            movement_Y = 0f;
        }

        /// <summary>
        /// Gets player movement, inventory and attack commands from input.
        /// </summary>
        private void GetInput(KeyboardState keyboardState, GamePadState gamePadState, AccelerometerState accelState, DisplayOrientation orientation)
        {
            // Ignore small movements to prevent running in place.
            if (Math.Abs(movement_X) < 0.5f) movement_X = 0f;
            if (Math.Abs(movement_Y) < 0.5f) movement_Y = 0f;

            // When the device is flipped to LandscapeRight, the horizontal input is reversed.
            if (Math.Abs(accelState.Acceleration.Y) > 0.10f)
            {
                // If the device is flipped, reverse the controls
                if (orientation == DisplayOrientation.LandscapeRight)
                    movement_X = -movement_X;
            }

            KeyboardState keyState = Keyboard.GetState();

            // Get player inventory command.

            if (keyState.IsKeyDown(Keys.I))
            {
                if (lastInvKeyState == KeyState.Up && pressedInvKey == false)
                {
                    pressedInvKey = true;
                    lastInvKeyState = KeyState.Down;
                    ShallShowInventory = true;
                    invPressCounter++;
                }
                else if (lastInvKeyState == KeyState.Down && pressedInvKey == false)
                {
                    pressedInvKey = true;
                    invPressCounter++;
                }
            }
            // pressedInvKey is cleared on release, so the next press is counted again instead of
            // repeating every frame.
            if (keyState.IsKeyUp(Keys.I))
            {
                pressedInvKey = false;
                if (invPressCounter == 2)
                {
                    if (lastInvKeyState == KeyState.Down)
                    {
                        lastInvKeyState = KeyState.Up;
                        ShallShowInventory = false;
                    }
                    invPressCounter = 0;
                }
            }


            // A press increments the counter once, and the release below resets it and the last
            // key state, so each new press starts from Up.
            if (keyState.IsKeyDown(Keys.E))
            {
                shallAttack = true;
                if (lastAttackKeyState == KeyState.Up && pressedAttackKey == false)
                {
                    pressedAttackKey = true;
                    lastAttackKeyState = KeyState.Down;
                    attackPressCounter++;
                }
                else if (lastAttackKeyState == KeyState.Down && pressedAttackKey == false)
                {
                    pressedAttackKey = true;
                    attackPressCounter++;
                }
             }
              if (keyState.IsKeyUp(Keys.E))
              {
                  shallAttack = false;
                  pressedAttackKey = false;
                  if (attackPressCounter == 1)
                  {
                      if (lastAttackKeyState == KeyState.Down)
                      {
                          lastAttackKeyState = KeyState.Up;
                      }
                      attackPressCounter = 0;
                  }
            }

            // Get player movement with keyboard
            if (keyboardState.IsKeyDown(Keys.A) || keyboardState.IsKeyDown(Keys.D))
            {
                // While the inventory is shown, horizontal keys are ignored and movement_X stays
                // 0.
                if (ShallShowInventory)
                {
                }
                else
                {
                    // Move the Sprite to the left
                    if (keyboardState.IsKeyDown(Keys.A))
                    {
                        // If both A and D are held, A wins and the player moves left.
                        movement_X = -1f;
                    }
                    else if (keyboardState.IsKeyDown(Keys.D))
                    {
                        movement_X = 1f;
                    }              
                }
            }
            if (keyboardState.IsKeyDown(Keys.W) || keyboardState.IsKeyDown(Keys.S))
            {
                if (ShallShowInventory)
                {
                }
                else
                {
                    // If both W and S are held, W wins and the player moves up.
                    if (keyboardState.IsKeyDown(Keys.W))
                    {
                        movement_Y = -1f;                       
                    }
                        // Move the Sprite down
                    else if (keyboardState.IsKeyDown(Keys.S))
                    {
                        movement_Y = 1f;                        
                    }
                }
            }

        }

        /// <summary>
        /// Updates player physics state.
        /// </summary>
        public void ApplyPhysics(GameTime gameTime)
        {
            // Frame time in seconds makes acceleration and displacement independent of the frame
            // rate.
            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;

            Vector2 previousPosition = Position;
                        
            velocity.X += movement_X * MoveAcceleration * elapsed;			//berechnet Beschleunigung in x Richtung
            velocity.Y += movement_Y * MoveAcceleration * elapsed;			//berechnet Beschleunigung in y Richtung
            
            velocity.X *= GroundDragFactor;									//bestimmt Reibung bei Boden
            velocity.Y *= GroundDragFactor;									//bestimmt Reibung bei Boden
            
            // The cap applies separately to each axis, so diagonal speed can exceed MaxMoveSpeed.
            velocity.X = MathHelper.Clamp(velocity.X, -MaxMoveSpeed, MaxMoveSpeed);	//setzt maximale Geschwindigkeit in x Richtung
            velocity.Y = MathHelper.Clamp(velocity.Y, -MaxMoveSpeed, MaxMoveSpeed);	//setzt maximale Geschwindigkeit in y Richtung
            
            Position += velocity * elapsed;				//updated Position
            // Snapping to whole pixels keeps the hit box and tile maths on integer coordinates;
            // Math.Round rounds halves to the even value.
            Position = new Vector2((float)Math.Round(Position.X), (float)Math.Round(Position.Y));	//setzt Position auf ganze Zahl runden

            HandleCollisions();

            // If the collision stopped us from moving, reset the velocity to zero.
            if (Position.X == previousPosition.X)
                velocity.X = 0;

            // Because of the rounding, a velocity too small to move a whole pixel also leaves the
            // position unchanged and is zeroed here.
            if (Position.Y == previousPosition.Y)
                velocity.Y = 0;
        }

        /// <summary>
        /// Detects and resolves all collisions between the player and his neighboring
        /// tiles.
        /// </summary>
        private void HandleCollisions()
        {
            // Get the player's bounding rectangle and find neighboring tiles.
            Rectangle bounds = BoundingRectangle;
            // The right and bottom edges are exclusive, hence ceiling minus one. For example, Left
            // 70 and Right 95 give tiles floor(70 / 64) = 1 to ceil(95 / 64) - 1 = 1, and Right
            // 128 gives ceil(2) - 1 = 1, so tile 2 is not included.
            int leftTile = (int)Math.Floor((float)bounds.Left / MapObject.Width);
            int rightTile = (int)Math.Ceiling((float)bounds.Right / MapObject.Width) - 1;
            int topTile = (int)Math.Floor((float)bounds.Top / MapObject.Height);
            int bottomTile = (int)Math.Ceiling((float)bounds.Bottom / MapObject.Height) - 1;

            // Cleared once, so any tile of the hero's box that is a chest sets it.
            IsNearChest = false;

            // For each potentially colliding tile,
            for (int y = topTile; y <= bottomTile; ++y)
            {
                for (int x = leftTile; x <= rightTile; ++x)
                {
                   

                        // Determine collision depth (with direction) and magnitude.
                        CollisionKind tileCollision = Level.GetCollision(x, y);
                        MapObject tileObject = Level.GetKindOfObjectAt(x, y);

                        // Only non-passable tiles get a depth calculation, and only Impassable
                        // ones push the player; other kinds are overlapped freely.
                        if (tileCollision != CollisionKind.Passable)
                        {
                            Rectangle tileBounds = Level.GetBoundsOfObjectAt(x, y);
                            // Zero means the boxes only touch or do not overlap, so no push is
                            // made.
                            distancePlayerTile = bounds.GetIntersectionDepth(tileBounds);
                            if (distancePlayerTile != Vector2.Zero)
                            {
                                float absDepthX = Math.Abs(distancePlayerTile.X);
                                float absDepthY = Math.Abs(distancePlayerTile.Y);

                                // Resolve the collision along the shallow axis.
                                if (absDepthY < absDepthX)
                                {

                                    // The shallower axis is the cheapest way out. After each push
                                    // the bounds are recomputed so later tiles test the corrected
                                    // box.
                                    if (tileCollision == CollisionKind.Impassable)
                                    {
                                        Position = new Vector2(Position.X, Position.Y + distancePlayerTile.Y);
                                        bounds = BoundingRectangle;
                                    }

                                }
                                else if (absDepthY > absDepthX)
                                {

                                    if (tileCollision == CollisionKind.Impassable)
                                    {
                                        Position = new Vector2(Position.X + distancePlayerTile.X, Position.Y);
                                        bounds = BoundingRectangle;
                                    }


                                }
                                else
                                {

                                    // On equal depths the push is horizontal.
                                    if (tileCollision == CollisionKind.Impassable)
                                    {
                                        Position = new Vector2(Position.X + distancePlayerTile.X, Position.Y);
                                        bounds = BoundingRectangle;
                                    }
                                }
                            }
                        }


                            // Object kinds are checked for every tile in the range, whether or not
                            // it blocks movement.
                            switch (tileObject.typeOfObject)
                            {
                                case KindOfObject.Chest:
                                    IsNearChest = true;
                                    break;
                                case KindOfObject.Exit:
                                    OnReachedExit();
                                    break;


                            }
                        

                        // Once the level reports the exit reached, both loops stop, so no further
                        // tiles are handled this frame.
                        if (level.ReachedExit)
                        {        
                            break;
                        }
                  }
                if (level.ReachedExit)
                {
                    break;
                }
            }

            // Save the new bounds bottom.
            previousBottom = bounds.Bottom;
        }

        /// <summary>
        /// Called when the player has been killed.
        /// </summary>
        public void OnKilled()
        {
            // Setting IsAlive before the animation stops Update from replacing the die animation
            // on later frames.
            IsAlive = false;

            killedSound.Play();

            sprite.PlayAnimation(dieAnimation);
        }

        /// <summary>
        /// Called when this player reaches the level's exit.
        /// </summary>
        public void OnReachedExit()
        {
            // Only switches the animation; the exit state itself is read from the level.
            sprite.PlayAnimation(idleAnimation);
        }

        /// <summary>
        /// Draws the animated player.
        /// </summary>
        public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            // The run animation is loaded from the walk_left sheet, so moving right mirrors it.
            if (Velocity.X > 0)
            {
                flip = SpriteEffects.FlipHorizontally;
            }
            else if (Velocity.X < 0)
            {
                flip = SpriteEffects.None;
            }

            // The helmet texture's top-left is placed at Position minus this fixed offset.
            Vector2 correction = new Vector2(38, 77);

            sprite.Draw(gameTime, spriteBatch, Position, flip);	//zeichnet charakter
            spriteBatch.Draw(helmetDraw, Position- correction, Color.White); //zeichnet helm
            
        }

        /// <summary>
        /// Takes the back, front, left or right texture of each armor piece to match the facing.
        /// Any other direction value leaves the previous textures in place.
        /// </summary>
        void SelectTexturesToDraw(ViewDirection dir)
        {
            switch (dir)
            {
                case ViewDirection.Up:
                    helmetDraw = helmet.backTex;
                    chestPlateDraw = chestPlate.backTex;
                    legginsDraw = leggins.backTex;
                    bootsDraw = boots.backTex;
                    break;
                case ViewDirection.Down:
                    helmetDraw = helmet.frontTex;
                    chestPlateDraw = chestPlate.frontTex;
                    legginsDraw = leggins.frontTex;
                    bootsDraw = boots.frontTex;
                    break;
                case ViewDirection.Left:
                    helmetDraw = helmet.leftTex;
                    chestPlateDraw = chestPlate.leftTex;
                    legginsDraw = leggins.leftTex;
                    bootsDraw = boots.leftTex;
                    break;
                case ViewDirection.Right:
                    helmetDraw = helmet.rightTex;
                    chestPlateDraw = chestPlate.rightTex;
                    legginsDraw = leggins.rightTex;
                    bootsDraw = boots.rightTex;
                    break;
            }
        }
        #endregion
    }

    /// <summary>
    /// Provides extension methods for Microsoft.Xna.Framework.Rectangle.
    /// </summary>
    public static class RectangleExtensions
    {
        /// <summary>
        /// Calculates the signed depth of intersection between two rectangles.
        /// </summary>
        /// <returns>
        /// The amount of overlap between two intersecting rectangles. These
        /// depth values can be negative depending on which sides the rectangles
        /// intersect. This allows callers to determine the correct direction
        /// to push objects in order to resolve collisions.
        /// If the rectangles are not intersecting, Vector2.Zero is returned.
        /// </returns>
        public static Vector2 GetIntersectionDepth(this Rectangle rectA, Rectangle rectB)
        {
            // Calculate half sizes.
            float halfWidthA = rectA.Width / 2.0f;
            float halfHeightA = rectA.Height / 2.0f;
            float halfWidthB = rectB.Width / 2.0f;
            float halfHeightB = rectB.Height / 2.0f;

            // Calculate centers.
            Vector2 centerA = new Vector2(rectA.Left + halfWidthA, rectA.Top + halfHeightA);
            Vector2 centerB = new Vector2(rectB.Left + halfWidthB, rectB.Top + halfHeightB);

            // Calculate current and minimum-non-intersecting distances between centers.
            float distanceX = centerA.X - centerB.X;
            // A positive distance means A's centre lies right of or below B's, which decides the
            // sign of the push.
            float distanceY = centerA.Y - centerB.Y;
            // If the centres are at least this far apart on either axis, the rectangles only touch
            // or are apart, and the result is zero.
            float minDistanceX = halfWidthA + halfWidthB;
            float minDistanceY = halfHeightA + halfHeightB;

            // If we are not intersecting at all, return (0, 0).
            if (Math.Abs(distanceX) >= minDistanceX || Math.Abs(distanceY) >= minDistanceY)
                return Vector2.Zero;

            // Calculate and return intersection depths.
            float depthX = distanceX > 0 ? minDistanceX - distanceX : -minDistanceX - distanceX;
            // Example: A at (0, 0, 10, 10) and B at (5, 0, 10, 10) give distanceX -5 and depthX
            // -10 + 5 = -5, pushing A 5 to the left. distanceY 0 is not positive, so depthY = -10,
            // and the caller resolves along X as the shallower axis.
            float depthY = distanceY > 0 ? minDistanceY - distanceY : -minDistanceY - distanceY;
            return new Vector2(depthX, depthY);
        }

			

        public static Vector2 GetBottomCenter(this Rectangle rect)
        {
            // Halving as float keeps odd widths exact: X 3, width 5 gives 5.5.
            return new Vector2(rect.X + rect.Width / 2.0f, rect.Bottom);
        }
    }

}
