/*
 * Builds a playable level from a text map in which each character becomes one tile, creating the
 * player, NPCs, items and chests as the map is read. The constructor reads the map before loading
 * textures, so Player, the exit and the object lists all exist before the first Update. It then
 * fills Global.layers from the folder named in lvlInfo. Each Update advances the clock, the
 * player, items, NPCs and bullets, and removes items and bullets from their lists when they touch
 * the player. The Draw methods are separate passes over those same lists.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace RolePlaying
{
    public class Level : IDisposable
    {
        /// <summary>
        /// Indexed [column, row]: tiles[x, y] comes from character x of text line y.
        /// </summary>
        public MapObject[,] tiles; //Die Größe wird bei der erstellung in der Datei eingelesen
        /// <summary>
        /// Map width and height in tiles. GetCollision and the fall check in Update use them as
        /// bounds.
        /// </summary>
        private int _tileCountX, _tileCountY;
        public LevelInfo lvlInfo; //Hier stehen die Einstellungen zu dem Level (Momentan: Names, Zeit)
        public Texture2D testTex;
        public SpriteFont hudFont;

        private Vector2 start_position;
        /// <summary>
        /// Pixel centre of the exit tile. It keeps the InvalidPosition sentinel until an 'X' is
        /// read, which lets LoadExitTile detect a second exit and LoadTilesFromFile detect a
        /// missing one.
        /// </summary>
        private Point exit = InvalidPosition;
        private static readonly Point InvalidPosition = new Point(-1, -1);

        /// <summary>
        /// Score earned for each second still on the clock when the exit is reached.
        /// </summary>
        private const int PointsPerSecond = 5;

        /// <summary>
        /// Live objects of the level. Items in objectsInThisLevel and bullets are removed when they
        /// touch the player, while chests and NPCs are only ever added here.
        /// </summary>
        public List<GameObject> objectsInThisLevel = new List<GameObject>();
        public List<GameObject> chestsInThisLevel = new List<GameObject>();
        public List<Bullet> bulletsInThisLevel = new List<Bullet>();
        public List<NPC> enemiesInThisLevel = new List<NPC>();

        private Player player;
        public Player Player
        {
            get { return player; }
        }

        int score;
        public int Score
        {
            get { return score; }
        }

        bool reachedExit;
        public bool ReachedExit
        {
            get { return reachedExit; }
        }

        TimeSpan timeRemaining;
        public TimeSpan TimeRemaining
        {
            get { return timeRemaining; }
        }
        
        private ContentManager content;
        public ContentManager Content
        {
            get { return content; }
        }

        private SoundEffect exitReachedSound;

        /// <summary>
        /// lvlInfo must be read first because its folderName selects the texture folder. Tiles are
        /// loaded before any level texture, so a map without a start or an exit throws before those
        /// loads happen.
        /// </summary>
        public Level(IServiceProvider serviceProvider, Stream fileStream, string levelName, int levelIndex, Camera _cam)
        {
            content = new ContentManager(serviceProvider, "Content");
            lvlInfo = Technicals.GetLevelInformation(levelName);
            timeRemaining = TimeSpan.FromMinutes(2000.0);

            hudFont = Content.Load<SpriteFont>("Fonts/Hud");

            LoadTilesFromFile(fileStream);

            // The shared layer array is replaced each time a Level is built, discarding the
            // previous level's array. Each slot is indexed by a TexLayer value cast to int.
            Global.layers = new Texture2D[(int)TexLayer.LAST_INDEX];
            testTex = Content.Load<Texture2D>("Tiles/Grass/island");

            Global.layers[(int)TexLayer.Background] =
                Content.Load<Texture2D>("Tiles/Levels/" + lvlInfo.folderName + "/back");
            Global.layers[(int)TexLayer.GroundTexture] =
                Content.Load<Texture2D>("Tiles/Levels/" + lvlInfo.folderName + "/ground");
            Global.layers[(int)TexLayer.Player] =
                Content.Load<Texture2D>("Tiles/Levels/" + lvlInfo.folderName + "/player");
            Global.layers[(int)TexLayer.HideTexture] =
                Content.Load<Texture2D>("Tiles/Levels/" + lvlInfo.folderName + "/hide");
            Global.layers[(int)TexLayer.HUD] =
                Content.Load<Texture2D>("Tiles/Levels/" + lvlInfo.folderName + "/HUD");

            // Load sounds.
            exitReachedSound = Content.Load<SoundEffect>("Sounds/ExitReached");
        }
        
        /// <summary>
        /// Unloads every asset loaded through this level's own ContentManager, including the
        /// textures it placed in Global.layers.
        /// </summary>
        public void Dispose()
        {
            Content.Unload();
        }
        
        #region Tilefunctions
        /// <summary>
        /// The whole stream is read into lines first, because the tile array can only be sized once
        /// the row count is known.
        /// </summary>
        private void LoadTilesFromFile(Stream fileStream)
        {
            // Load the level and ensure all of the lines are the same length.
            List<string> lines = new List<string>();
            using (StreamReader reader = new StreamReader(fileStream))
            {
                string line = reader.ReadLine();
                _tileCountX = line.Length;
                while (line != null)
                {
                    lines.Add(line);
                    if (line.Length != _tileCountX)
                        throw new Exception(String.Format("The length of line {0} is different from all preceeding lines.", lines.Count));

                    line = reader.ReadLine();
                }
            }

            // Allocate the _tileCountX * _tileCountY tile array.
            _tileCountY = lines.Count;
            tiles = new MapObject[_tileCountX, _tileCountY];

            // Loop over every tile position,
            for (int y = 0; y < _tileCountY; ++y)
            {
                for (int x = 0; x < _tileCountX; ++x)
                {
                    // to load each tile.
                    char tileType = lines[y][x];
                    // Tile loaders also create objects as a side effect (the player, NPCs, items
                    // and chests), so this pass both fills the grid and populates the level's
                    // lists.
                    tiles[x, y] = LoadTileFromIndex(tileType, x, y);
                }
            }

            // Verify that the level has a beginning and an end.
            if (Player == null)
                throw new NotSupportedException("A level must have a starting point.");
            // Player and exit are set only by the '1' and 'X' tiles, so these checks confirm each
            // appeared at least once. The loaders themselves reject a second one.
            if (exit == InvalidPosition)
                throw new NotSupportedException("A level must have an exit.");
        }

        /// <summary>
        /// Maps one map character to its tile. Any character not handled here throws with its
        /// column and row, so every character in the file must have a case.
        /// </summary>
        private MapObject LoadTileFromIndex(char tileType, int x, int y)
        {
            switch (tileType)
            {
                // Blank space
                case '.':
                    { return LoadPassableTextureBlock(x, y, KindOfObject.Grass, "Grass/grass", TexLayer.GroundTexture); }

                // Both '-' and ':' give passable air with no object attached.
                case '-':
                case ':':
                    {
                        // Air
                        return new MapObject(CollisionKind.Passable, KindOfObject.Air, x, y);
                    }

                case '1':
                    {
                        return LoadStartTile(x, y, TexLayer.GroundTexture);
                    }

                case 'E':
                    {
                        // Enemy/Angry Guy:
                        return LoadNPCTile(x, y, "MonsterC", KindOfNPC.Enemy, TexLayer.Player);
                    }

                case 'W':
                    {
                        // Enemy/Angry Teacher:
                        return LoadNPCTile(x, y, "Teacher", KindOfNPC.Wizard, TexLayer.Player);
                    }

                case 'G':
                    {
                        // Friendly Girl:
                        return LoadNPCTile(x, y, "Girl", KindOfNPC.Girl, TexLayer.Player);
                    }

                case 'T':
                    {
                        // Friendly Teacher:
                        return LoadNPCTile(x, y, "Teacher", KindOfNPC.Teacher, TexLayer.Player);
                    }

                case 'X':
                    {
                        // Exit Tile
                        tiles[x, y] = LoadTileFromIndex('.', x, y);
                        return LoadExitTile(x, y, TexLayer.Background);
                    }

                case 'A':
                    {
                        // Impassable block: a bush of some sorts
                        return LoadImpassableTextureBlock(x, y, "BlockA0", TexLayer.GroundTexture);
                    }
 
                case 'F':
                    {
                        return LoadImpassableTextureBlock(x, y, "Grass/fence_left", TexLayer.HideTexture);
                    }
                
                case 'H':
                    {
                        return LoadImpassableTextureBlock(x, y, "Grass/fence_up", TexLayer.GroundTexture);
                    }

                case 'U':
                    {
                        return LoadPassableTextureBlock(x, y, KindOfObject.Footpath, "Grass/way_up", TexLayer.GroundTexture);
                    }

                case 'P':
                    {
                        return LoadPassableTextureBlock(x, y, KindOfObject.Footpath, "Grass/way_left", TexLayer.GroundTexture);
                    }

                case 'R':
                    {
                        return LoadPassableTextureBlock(x, y, KindOfObject.Footpath, "brick", TexLayer.HideTexture);
                    }

                // Same result as 'A': an impassable block.
                case '#':
                    {
                        return LoadImpassableTextureBlock(x, y, "BlockA0", TexLayer.GroundTexture);
                    }

                case 'B':
                    {
                        return LoadBorderTile(x, y, TexLayer.GroundTexture);
                    }

                // Lowercase 'c' and 'i' produce the hidden versions of 'C' and 'I'; the flag is
                // handed to the created GameObject.
                case 'c':
                    {
                        // Hidden Chest
                        return LoadChestTile(x, y, TexLayer.Items, true);
                    }

                case 'C':
                    {
                        // Visibile Chest
                        return LoadChestTile(x, y, TexLayer.ItemsTop, false);
                    }

                case 'i':
                    {
                        return LoadItemTile(x, y, 1, true);
                    }

                case 'I':
                    {
                        return LoadItemTile(x, y, 1, false);
                    }
    
                default:
                    {
                        throw new NotSupportedException(String.Format("Unsupported tile type character '{0}' at position {1}, {2}.", tileType, x, y));
                    }
            }
        }

        /// <summary>
        /// Instantiates a player, puts him in the level, and remembers where to put him when he is resurrected.
        /// </summary>
        private MapObject LoadStartTile(int x, int y, TexLayer layer)
        {
            // The start tile itself is passable ground. Its real effect is creating the Player.
            MapObject startObject = new MapObject();
            startObject.Collision = CollisionKind.Passable;
            startObject.typeOfObject = KindOfObject.Start;
            startObject.X = x; startObject.Y = y;

            if (Player != null)
                throw new NotSupportedException("A level may only have one starting point.");

            // Remembered so that StartNewLife can put the player back at the same point.
            start_position = GetBoundsOfObjectAt(x, y).GetBottomCenter();

            // The Player receives this level while tile loading is still in progress, so at this
            // moment the tiles array is filled only up to the previous tile.
            player = new Player(this, start_position);

            return startObject;
        }

        /// <summary>
        /// Remembers the location of the level's exit.
        /// </summary>
        private MapObject LoadExitTile(int x, int y, TexLayer layer)
        {
            MapObject exitObject = new MapObject();
            exitObject.typeOfObject = KindOfObject.Exit;
            exitObject.Collision = CollisionKind.Passable;
            exitObject.X = x;
            exitObject.Y = y;

            if (exit != InvalidPosition)
                throw new NotSupportedException("A level may only have one exit.");

            // Stored as the tile's pixel centre: for tile (x, y) this is (x * Width + Width / 2, y
            // * Height + Height / 2) in integer arithmetic. Update checks whether the player's
            // rectangle contains this single point.
            exit = GetBoundsOfObjectAt(x, y).Center;

            return exitObject;
        }

        /// <summary>
        /// Instantiates a enemy and puts him in the level.
        /// </summary>
        private MapObject LoadNPCTile(int x, int y, string spriteSet, KindOfNPC NPCtype, TexLayer layer)
        {

            // The grid tile is always passable and marked Enemy, whatever the NPC kind. The NPC
            // itself is kept in enemiesInThisLevel.
            MapObject npcObject = new MapObject();
            npcObject.Collision = CollisionKind.Passable;
            npcObject.typeOfObject = KindOfObject.Enemy;
            npcObject.X = x; npcObject.Y = y;

            // NPCs are placed using the tile's bounds, the same way the player start position is
            // computed.
            Vector2 position = GetBoundsOfObjectAt(x, y).GetBottomCenter();

            switch (NPCtype) {
                case KindOfNPC.Girl:
                    {
                        enemiesInThisLevel.Add(new Girl(this, position, spriteSet, "Mädchen"));
                        break;
                    }

                case KindOfNPC.Teacher:
                    {
                        enemiesInThisLevel.Add(new Teacher(this, position, spriteSet, "Gustav"));
                        break;
                    }

                case KindOfNPC.Wizard:
                    {
                        enemiesInThisLevel.Add(new Wizard(this, position, spriteSet, "Zauberer"));
                        break;
                    }

                default: break;
            }

            return npcObject;
        }

        /// <summary>
        /// Instantiates a item and puts it in the level.
        /// </summary>
        private MapObject LoadItemTile(int x, int y, int count, bool isHidden)
        {
            // Items sit at the tile's pixel centre.
            Point position = GetBoundsOfObjectAt(x, y).Center;

            MapObject itemObject = new MapObject();
            itemObject.Collision = CollisionKind.Passable;
            itemObject.typeOfObject = KindOfObject.Item;
            itemObject.X = x; itemObject.Y = y;

            InvItem gem = new InvItem();
            gem.amount = count;

            // Each item becomes a GameObject carrying an InvItem of the given amount. Adding it to
            // objectsInThisLevel lets UpdateItems test it for pickup each frame.
            GameObject myObject = new GameObject(this, new Vector2(position.X, position.Y), count, isHidden, gem);
            myObject.eatable = false;
            objectsInThisLevel.Add(myObject);
            myObject.hidden = isHidden;
            myObject.tradeable = true;

            return itemObject;
        }

        /// <summary>
        /// Loads a tile with a walkable, passable texture to run on
        /// </summary>
        private MapObject LoadPassableTextureBlock(int x, int y, KindOfObject type, string path, TexLayer layer)
        {
            // Passable ground: only the collision kind, object kind and grid position are stored
            // on the tile.
            MapObject groundObject = new MapObject();
            groundObject.Collision = CollisionKind.Passable;
            groundObject.typeOfObject = type;
            groundObject.X = x;
            groundObject.Y = y;

            return groundObject;
        }

        private MapObject LoadPassableTestBlock(int x, int y, KindOfObject type, string path, TexLayer layer)
        {
            MapObject testObject = new MapObject();
            testObject.Collision = CollisionKind.Passable;
            testObject.typeOfObject = KindOfObject.Test;
            testObject.X = x;
            testObject.Y = y;

            return testObject;
        }

        /// <summary>
        /// Loads a tile with a block texture.
        /// </summary>
        private MapObject LoadImpassableTextureBlock(int x, int y, string path, TexLayer layer)
        {
            // GetCollision reports Impassable for these tiles.
            MapObject blockObject = new MapObject();
            blockObject.Collision = CollisionKind.Impassable;
            blockObject.typeOfObject = KindOfObject.Block;
            blockObject.X = x;
            blockObject.Y = y;

            return blockObject;
        }

        /// <summary>
        /// Border tiles collide the same way blocks do but keep their own KindOfObject, so they can
        /// be told apart by type.
        /// </summary>
        private MapObject LoadBorderTile(int x, int y, TexLayer layer)
        {
            MapObject BorderObject = new MapObject();
            BorderObject.Collision = CollisionKind.Impassable;
            BorderObject.typeOfObject = KindOfObject.Border;
            BorderObject.X = x;
            BorderObject.Y = y;

            return BorderObject;
        }

        /// <summary>
        /// Storage of chests in a list
        /// </summary>
        private MapObject LoadChestTile(int x, int y, TexLayer layer, bool isHidden)
        {
            Point position = GetBoundsOfObjectAt(x, y).Center;

            MapObject chestObject = new MapObject();
            chestObject.Collision = CollisionKind.Passable;
            chestObject.typeOfObject = KindOfObject.Chest;
            chestObject.X = x; chestObject.Y = y;

            #region Items
            ChestItem chest = new ChestItem();

            #endregion

            // Chests go into chestsInThisLevel, which UpdateItems does not visit, so touching a
            // chest neither scores nor removes it.
            GameObject myTestChest = new GameObject(this, new Vector2(position.X, position.Y), 1, isHidden, chest);
            chestsInThisLevel.Add(myTestChest);

            return chestObject;
        }
        #endregion

        #region Tilefuncs
        /// <summary>
        /// Gets the collision mode of the tile at a particular location.
        /// </summary>
        public CollisionKind GetCollision(int x, int y)
        {
            // Coordinates outside the grid count as Impassable, so queries past the map edge see a
            // wall instead of an index error.
            if (x >= 0 && x < _tileCountX && y >= 0 && y < _tileCountY)
                return tiles[x, y].Collision;
            else
                return CollisionKind.Impassable;
        }

        /// <summary>
        /// Gets what comes at your principal coordinates
        /// </summary>
        public MapObject GetKindOfObjectAt(int x, int y)
        {
            // There is no bounds check here, so out-of-range coordinates make the array indexer
            // throw IndexOutOfRangeException.
            return tiles[x, y];
        }

        /// <summary>
        /// Gets the bounding rectangle of a tile in world space.
        /// </summary>
        public Rectangle GetBoundsOfObjectAt(int x, int y)
        {
            // Tile (x, y) covers pixels starting at (x * Width, y * Height); for example, tile (2,
            // 1) starts at (2 * Width, Height).
            return new Rectangle(x * MapObject.Width, y * MapObject.Height, MapObject.Width, MapObject.Height);
        }

        /// <summary>
        /// Exactly one of three branches runs per call. A dead player or an empty clock takes
        /// priority over having reached the exit, and in that case only physics runs. The clock is
        /// clamped at the end, which is what lets the TimeSpan.Zero comparison match.
        /// </summary>
        public void Update(GameTime gameTime, KeyboardState keyboardState, GamePadState gamePadState, AccelerometerState accelState, DisplayOrientation orientation)
        {
            if (!Player.IsAlive || TimeRemaining == TimeSpan.Zero)
            {
                // For the sake of visuals, update only player's physics when he is inactive (if he died or the time ran out)
                Player.ApplyPhysics(gameTime);
            }
            else if (ReachedExit)
            {
                // Animate the time being converted into points.
                int seconds = (int)Math.Round(gameTime.ElapsedGameTime.TotalSeconds * 100.0f);
                // Converts about 100 clock seconds per real second into points. At 60 frames per
                // second, 1/60 * 100 rounds to 2 seconds, worth 10 points. With 1.5 s left, the
                // cap is Ceiling(1.5) = 2, so the clock drops to -0.5 s and the clamp below sets
                // it to zero.
                seconds = Math.Min(seconds, (int)Math.Ceiling(TimeRemaining.TotalSeconds));
                timeRemaining -= TimeSpan.FromSeconds(seconds);
                score += seconds * PointsPerSecond;
            }
            else
            {
                // Update everything
                timeRemaining -= gameTime.ElapsedGameTime;
                // The player moves before items, NPCs and bullets are checked, so every collision
                // test this frame uses the new position.
                Player.Update(gameTime, keyboardState, gamePadState, accelState, orientation);
                UpdateItems(gameTime);

                // Falling out of the map kills the player: the rectangle's top must reach rows *
                // MapObject.Height pixels, meaning the player is entirely below the last row.
                if (Player.BoundingRectangle.Top >= _tileCountY * MapObject.Height)
                    OnPlayerKilled(null);

                UpdateNPCs(gameTime);

                UpdateBullets(gameTime);
                // IsAlive is checked again because the fall check or an enemy may have killed the
                // player earlier in this frame. The exit counts only when the player's rectangle
                // contains the exit's centre point.
                if (Player.IsAlive && Player.BoundingRectangle.Contains(exit))
                {
                    OnExitReached();
                }
            }

            // Clamp the time remaining at zero.
            if (timeRemaining < TimeSpan.Zero)
                timeRemaining = TimeSpan.Zero;
        }

        #region UpdateGameObjects

        void UpdateBullets(GameTime gameTime)
        {
             // Removing with RemoveAt(i--) steps the index back, so the bullet that shifts into
             // slot i is not skipped.
             for (int i = 0; i < bulletsInThisLevel.Count; ++i)
            {
                Bullet myBullet = bulletsInThisLevel[i];

                myBullet.Update(gameTime);

                // A bullet that hits the player is removed in this branch even if it is also
                // destroyed. Destroyed bullets that missed are removed in the second branch.
                if (myBullet.BoundingCircle.Intersects(Player.BoundingRectangle))
                {
                    myBullet.OnHit(player);
                    bulletsInThisLevel.RemoveAt(i--);
                }
                else if (myBullet.isDestroyed)
                    bulletsInThisLevel.RemoveAt(i--);
            }
        }

        void UpdateItems(GameTime gameTime)
        {
            for (int i = 0; i < objectsInThisLevel.Count; ++i)
            {
                GameObject obj = objectsInThisLevel[i];

                obj.Update(gameTime);

                if (obj.BoundingCircle.Intersects(Player.BoundingRectangle))
                {
                    score += obj.PointValue;
                    // Points are added and the item is removed before OnCollected runs. The i--
                    // keeps the loop on the element that moved into this slot.
                    objectsInThisLevel.RemoveAt(i--);
                    obj.OnCollected(Player);
                }
            }
        }

        void UpdateNPCs(GameTime gameTime)
        {

            // foreach requires that nothing adds to or removes from enemiesInThisLevel during the
            // loop; otherwise List throws InvalidOperationException.
            foreach (NPC enemy in enemiesInThisLevel)
            {
                enemy.Update(gameTime);

                // Touch the player, die.
                if (enemy.BoundingRectangle.Intersects(Player.BoundingRectangle))
                {
                    // Only Enemy kills and only Teacher greets. Other kinds that overlap the
                    // player have no effect here.
                    switch (enemy.typeNPC)
                    {
                        case KindOfNPC.Enemy:
                            {
                                OnPlayerKilled(enemy);
                                break;
                            }

                        case KindOfNPC.Teacher:
                            {
                                enemy.SayHello(gameTime);
                                break;
                            }
                    }
                }

            }
        }
        #endregion

        #region Functions which are called when gameplay ends
        /// <summary>
        /// Called when the player is killed, Player dies.
        /// </summary>
        private void OnPlayerKilled(NPC killedBy)
        {
            // Falling out of the map passes null, and contact with an Enemy passes that NPC.
            Player.OnKilled();
        }

        /// <summary>
        /// Called when the player reaches the level's exit.
        /// </summary>
        private void OnExitReached()
        {

            // reachedExit is set after the player and sound are notified. From the next Update on,
            // the time-to-points branch runs instead of normal play.
            Player.OnReachedExit();
            exitReachedSound.Play();
            reachedExit = true;
        }
        #endregion
        
        /// <summary>
        /// Restores the player to the starting point to try the level again.
        /// </summary>
        public void StartNewLife()
        {
            // Only the player is reset. NPCs, bullets, collected items, the score and the clock
            // keep their current state.
            Player.Reset(start_position);
        }
        #endregion

        #region Draw-Functions

        /// <summary>
        /// Draws the background texture and then the all tiles in it.
        /// </summary>
        public void DrawBackGroundAndGroundTexture(GameTime gameTime, SpriteBatch spriteBatch)
        {
            // The ground layer is drawn as one whole texture, shifted 30 pixels down, at layer
            // depth 0.1, rather than tile by tile.
            spriteBatch.Draw(Global.layers[(int)TexLayer.GroundTexture], Vector2.Zero + new Vector2(0, 30), default(Rectangle?),
                              Color.White, 0.0f, new Vector2(0.0f, 0.0f), 1.0f, SpriteEffects.None, 0.1f);

            foreach (GameObject myTestChest in chestsInThisLevel)
            {
            }
        }

        /// <summary>
        /// Draws the player's face.
        /// </summary>
        public void DrawPlayer(GameTime gameTime, SpriteBatch spriteBatch)
        {
            // The player is drawn first, then each NPC followed by its name when shown.
            Player.Draw(gameTime, spriteBatch);
            foreach (NPC enemy in enemiesInThisLevel)
            {
                enemy.Draw(gameTime, spriteBatch);
                if (enemy.DisplayName)
                {
                    // The NPC's name is drawn at its position whenever DisplayName is set.
                    spriteBatch.DrawString(hudFont, 
                        enemy.Name, 
                        enemy.Position, 
                        Color.Red);
                }
            }
        }

        public void DrawLowerObjects(GameTime gameTime, SpriteBatch spriteBatch)
        {
            // Every object is drawn here with false and again in DrawTopObjects with true. Bullets
            // are split by isLower, so each bullet is drawn in exactly one of the two passes.
            foreach (GameObject obj in objectsInThisLevel)
                obj.Draw(spriteBatch,false);

            foreach (Bullet bullet in bulletsInThisLevel)
            {
                if (bullet.isLower)
                {
                    bullet.Draw(gameTime, spriteBatch);
                }
            }
        }

        public void DrawTopObjects(GameTime gameTime, SpriteBatch spriteBatch)
        {
            // The second pass over the same objects, this time with true, plus the bullets whose
            // isLower is false.
            foreach (GameObject obj in objectsInThisLevel)
                obj.Draw(spriteBatch, true);

            foreach (Bullet bullet in bulletsInThisLevel)
            {
                if (!bullet.isLower)
                {
                    bullet.Draw(gameTime, spriteBatch);
                }
            }
        }

        public void DrawHideTexture(GameTime gameTime, SpriteBatch spriteBatch)
        {
            
        }
        #endregion 
    }
}
