using System;
using System.Diagnostics;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;

namespace RolePlaying
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public class PlatformerGame : Microsoft.Xna.Framework.Game
    {
        //global text strings
        public String versionString = "Version 0.0.1";
        public String questText = "Das ist ein Questtext. Lorem epsum! ABC 1234!";


        public GraphicsDeviceManager graphics;
        SpriteBatch backBatch;
        SpriteBatch playerBatch;
        SpriteBatch hideBatch;
        SpriteBatch hudBatch;
        Matrix globalTransformation;
        public Vector2 mousePos;
        /// <summary>
        /// Virtual resolution that all HUD and scaling math is written against; the real back
        /// buffer is scaled to it.
        /// </summary>
        Vector2 baseScreenSize = new Vector2(1920, 1080);

        int backbufferWidth;
        int backbufferHeight;
		private Camera _camera;

        /// <summary>
        /// Public Members will be used in Object Orientated class delegation.
        /// Please Mark them PUBLIC .-)
        /// </summary>
        SpriteFont hudFont;
        SpriteFont debugFont;

        public Vector2 mapSize;
        Texture2D winOverlay;
        Texture2D loseOverlay;
        Texture2D diedOverlay;

        Texture2D inventoryOverlay;
        Texture2D questFrame;
        Texture2D firstIcon;

        public Vector2 nullVector = new Vector2(0, 0);
        public Vector2 statusPosition = new Vector2(0, 0);

        /// <summary>
        /// Starts at -1 so the first LoadNextLevel increments it to 0, the first entry of
        /// Global.levelNames.
        /// </summary>
        private int levelIndex = -1;
        private Level level;

        Texture2D cursorTex;
        
        /// <summary>
        /// Continue state from the previous frame, so holding Space, A or a touch acts only once.
        /// </summary>
        bool wasContinuePressed;
        static readonly TimeSpan WarningTime = TimeSpan.FromSeconds(30);

        // Toggles the overlay, so PlayerVariable is not mandatory any more
        private Boolean invIsDisplayed = false;
        public Boolean shallDisplayInventory
        {
            get
            {
                return invIsDisplayed;
            }
            set
            {
                invIsDisplayed = value;
            }
        }

        GamePadState gamePadState;
        KeyboardState keyboardState;
        TouchCollection touchState;
        AccelerometerState accelerometerState;

        //Virtual Gamepad support
        VirtualGamePad virtualGamePad;


        //level count
        int numberOfLevels;

        /// <summary>
        /// 800x480 is only the starting request; Initialize switches to full screen afterwards.
        /// </summary>
        public PlatformerGame()
        {
            graphics = new GraphicsDeviceManager(this);
            graphics.PreferredBackBufferWidth = 800;
            graphics.PreferredBackBufferHeight = 480;
			
            Content.RootDirectory = "Content";


			graphics.SupportedOrientations = DisplayOrientation.LandscapeLeft | DisplayOrientation.LandscapeRight;
		}


        /// <summary>
        /// Allows the game to perform any initialization it needs to before starting to run.
        /// This is where it can query for any required services and load any non-graphic
        /// related content.  Calling base.Initialize will enumerate through any components
        /// and initialize them as well.
        /// </summary>
        protected override void Initialize()
        {
            // make mouse visible - for inventory selection purpose
            this.IsMouseVisible = true;

            // base.Initialize runs LoadContent, so content and the first scaling are done before
            // full screen is applied below.
            base.Initialize();
            Accelerometer.Initialize();


            graphics.IsFullScreen = true;
            // This can change the back buffer size; Update compares against the stored size and
            // rescales on the next frame.
            graphics.ApplyChanges();

            // The global screen size is the virtual base size, not the actual back buffer.
            Global.screenHeight = (Int32)this.baseScreenSize.Y;
            Global.screenWidth = (Int32)this.baseScreenSize.X;
        }

        //---------LoadSquence-----------//
        /// <summary>
        /// LoadContent will be called once per game and is the place to load
        /// all of your content.
        /// </summary>
        protected override void LoadContent()
        {
            // Create a new SpriteBatch, which can be used to draw textures.
            backBatch = new SpriteBatch(GraphicsDevice);
            // One batch per draw layer, each begun with its own sort mode in Draw.
            hudBatch = new SpriteBatch(GraphicsDevice);
            playerBatch = new SpriteBatch(GraphicsDevice);
            hideBatch = new SpriteBatch(GraphicsDevice);

            //armor loading has to be much earlier!
            this.LoadArmor();

            // Load fonts
            hudFont = Content.Load<SpriteFont>("Fonts/Hud");
            debugFont = Content.Load<SpriteFont>("Fonts/debug");

            // Load player inventory tex
            cursorTex = Content.Load<Texture2D>("Overlays/cursor");

            // Load overlays
            winOverlay = Content.Load<Texture2D>("Overlays/you_win");
            loseOverlay = Content.Load<Texture2D>("Overlays/you_lose");
            diedOverlay = Content.Load<Texture2D>("Overlays/you_died");

            // Player Inventory
            inventoryOverlay = Content.Load<Texture2D>("Overlays/inventory");

            // Quest-Text
            questFrame = Content.Load<Texture2D>("Quests/questFrame");

            // Items
            firstIcon = Content.Load<Texture2D>("InvIcons/firstIIcon");

            //load current screen transformation_
            ScalePresentationArea();

            //virtual game pad
            virtualGamePad = new VirtualGamePad(baseScreenSize, globalTransformation, Content.Load<Texture2D>("Sprites/VirtualControlArrow"));

            /******************************
             * LEVEL LOAD SEQUENCE
             ******************************/
            Technicals.GetLevels();
			//maybe should^^ be deprecated

			//camera ist jetzt hier initialisiert, wo ist bestes platz?
			this._camera = new Camera(graphics.GraphicsDevice.Viewport) {Zoom = 1.5f};

			// Runs after the camera exists, because the new Level is handed _camera.
			LoadNextLevel();
        }

        /// <summary>
        /// Builds the scale from the virtual 1920x1080 area to the back buffer, e.g. 800x480 gives
        /// 800/1920 ≈ 0.417 across and 480/1080 ≈ 0.444 down.
        /// </summary>
        public void ScalePresentationArea()
        {
            //Work out how much we need to scale our graphics to fill the screen
            backbufferWidth = GraphicsDevice.PresentationParameters.BackBufferWidth;
            backbufferHeight = GraphicsDevice.PresentationParameters.BackBufferHeight;

            // Dividing by a float component makes this float division, so the integer width does
            // not truncate the factor.
            float horScaling = backbufferWidth / this.baseScreenSize.X;
            float verScaling = backbufferHeight / this.baseScreenSize.Y;
            Vector3 screenScalingFactor = new Vector3(horScaling, verScaling, 1);
            globalTransformation = Matrix.CreateScale(screenScalingFactor);
            Debug.WriteLine("Screen Size - Width[" + GraphicsDevice.PresentationParameters.BackBufferWidth + "] Height [" + GraphicsDevice.PresentationParameters.BackBufferHeight + "]");
        }

        //---------------LoadSquence-----------------//

        /// <summary>
        /// Allows the game to run logic such as updating the world,
        /// checking for collisions, gathering input, and playing audio.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Update(GameTime gameTime)
        {
            // get mouse pos
            MouseState ms = Mouse.GetState();
            // Window pixel coordinates, not scaled to the base size or moved into world space.
            mousePos.X = ms.X;
            mousePos.Y = ms.Y;

            // Trigger rescaling, IF the screen size has changed
            if (backbufferHeight != GraphicsDevice.PresentationParameters.BackBufferHeight ||
                backbufferWidth != GraphicsDevice.PresentationParameters.BackBufferWidth)
            {
                ScalePresentationArea();
            }

            // Handles the input for the complete game
            this.HandleInput(gameTime);

            //tell the virtual gamepad, that the player is walking
            level.Update(gameTime, keyboardState, gamePadState, accelerometerState, Window.CurrentOrientation);

            //player moves...
            if (level.Player.Velocity != Vector2.Zero)
                virtualGamePad.NotifyPlayerIsMoving();

			// After the level update, so the camera follows the player's new position.
			_camera.UpdateCamera(graphics.GraphicsDevice.Viewport, this.level.Player);

            base.Update(gameTime);
        }

        /// <summary>
        /// Handles input for quitting the game.
        /// </summary>
        private void HandleInput(GameTime gameTime)
        {
            keyboardState = Keyboard.GetState();
            touchState = TouchPanel.GetState();
            // The virtual pad merges touch input into player one's gamepad state; Back and A are
            // read from this merged state.
            gamePadState = virtualGamePad.GetState(touchState, GamePad.GetState(PlayerIndex.One));
            accelerometerState = Accelerometer.GetState();

            // Exit the game when back is pressed.
            if (gamePadState.Buttons.Back == Microsoft.Xna.Framework.Input.ButtonState.Pressed)
                Exit();

            bool continuePressed =
                keyboardState.IsKeyDown(Keys.Space) ||
                gamePadState.IsButtonDown(Buttons.A) ||
                touchState.AnyTouch();

            // K and G act on release: the flag is set while held and testLayer changes by 0.1 once
            // when the key comes up.
            if (keyboardState.IsKeyDown(Keys.K))
            {
                DevOnly.kPressed = true;
            }

            if (DevOnly.kPressed)
            {
                if (keyboardState.IsKeyUp(Keys.K))
                {
                    DevOnly.kPressed = false;
                    DevOnly.testLayer += 0.1f;
                }
            }

            if (keyboardState.IsKeyDown(Keys.G))
            {
                DevOnly.gPressed = true;
            }

            if (DevOnly.gPressed)
            {
                if (keyboardState.IsKeyUp(Keys.G))
                {
                    DevOnly.gPressed = false;
                    DevOnly.testLayer -= 0.1f;
                }
            }


            // Perform the appropriate action to advance the game and
            // to get the player back to playing.
            if (!wasContinuePressed && continuePressed)
            {
                // A dead player takes precedence over a reached exit.
                if (!level.Player.IsAlive)
                {
                    level.StartNewLife();
                }
                else if (level.ReachedExit)
                {
                    LoadNextLevel();
                }
            }

            // Stored only after the check, so the edge test compares against the previous frame.
            wasContinuePressed = continuePressed;

            virtualGamePad.Update(gameTime);
        }

        /// <summary>
        /// After the last entry of Global.levelNames, play goes on with the first level.
        /// </summary>
        private void LoadNextLevel()
        {
            // move to next level

            this.levelIndex = (this.levelIndex + 1) % Global.levelNames.Count;

            // Unloads the content for the current level before loading the next one.
            if (level != null)
                level.Dispose();

            // new dir
            String levelNameDir = String.Format("Content/Levels/{0}", Global.levelNames[levelIndex]);

            // Tiles.ldf muss in allen Level-Verzeichnisen verfügbar sein!

            using (Stream fileStream = TitleContainer.OpenStream(levelNameDir + "/tiles.ldf"))
                level = new Level(Services, fileStream, Global.levelNames[levelIndex], this.levelIndex, _camera);
            
            // Global.currentLevel must follow the active level, so it is set after every load.
            Global.currentLevel = level;

        }

        /// <summary>
        /// Steps back one so the increment in LoadNextLevel lands on the same index and the level
        /// is rebuilt from its file.
        /// </summary>
        private void ReloadCurrentLevel()
        {
            --levelIndex;
            LoadNextLevel();
        }


        /// <summary>
        /// Searches in the content dir for different folders and fills the list of ArmorItems with it
        /// </summary>
        private void LoadArmor()
        {
            // Each subfolder of Content/Armor takes the next armorList slot in folder order; a
            // folder without a desc file still uses up its slot, leaving it unfilled.
            String armorItemName; //full name
            ArmorItem tempArmor = new ArmorItem();

            int counter = 0;
            DirectoryInfo dir = new DirectoryInfo("Content/Armor");
            
            //loop trough every folder in \\Content\\Armor
            DirectoryInfo[] armorItemDirs = dir.GetDirectories();
            foreach (DirectoryInfo armorItemDir in armorItemDirs)
            {
                // no more then the list can hold are supported
                if (counter >= Global.armorList.Length)
                {
                    // Thrown before any further folder is read once every slot of armorList is
                    // used.
                    throw new Exception("Zu viele Armor-Items werden geladen!");
                }

                armorItemName = armorItemDir.Name;
                FileInfo[] fileInfos = armorItemDir.GetFiles();

                //load every texture inside this item
                foreach (FileInfo fileInfo in fileInfos)
                {
                    //armor desc formatierung erfolgt zeilenweise
                    //name, durability, def, beschreibung, type

                    //more correct desc file name
                    String descFilename = Path.Combine(armorItemDir.FullName, armorItemName + "_desc.txt");
                    
                    //desc file handling
                    if(File.Exists(descFilename))
                    {
                        //all desc lines
                        String[] desc = File.ReadAllLines(descFilename);

                        //parsing the lines into containers
                        tempArmor.name = desc[0];
                        // The desc file needs at least five lines and integers on lines 2, 3 and
                        // 5, otherwise Convert or the array index throws.
                        tempArmor.durability = Convert.ToInt32(desc[1]);
                        tempArmor.defensePoint = Convert.ToInt32(desc[2]);
                        tempArmor.description = desc[3];
                        tempArmor.type = (ArmorType)Convert.ToInt32(desc[4]);

                        // Texture paths use the name from the desc file and the enum name of the
                        // type, so that name must match the folder name for the files to be found.
                        tempArmor.backTex = Content.Load<Texture2D>("Armor\\" + tempArmor.name + "\\" + tempArmor.type + "_back");
                        tempArmor.frontTex = Content.Load<Texture2D>("Armor\\" + tempArmor.name + "\\" + tempArmor.type + "_front");
                        tempArmor.leftTex = Content.Load<Texture2D>("Armor\\" + tempArmor.name + "\\" + tempArmor.type + "_left");
                        tempArmor.rightTex = Content.Load<Texture2D>("Armor\\" + tempArmor.name + "\\" + tempArmor.type + "_right");

                        //add to global list
                        Global.armorList[counter] = tempArmor;
                    }
                    else
                    {
                        //at the moment there is no error handling here...
                    }
                    
                }
                // assemble the next armor item
                counter++;
            }
        }


        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Draw(GameTime gameTime)
        {
            // Each batch is flushed at its End, so later batches always draw over earlier ones
            // whatever their layer depth.
            graphics.GraphicsDevice.Clear(Color.White);
            // Render background

            //all ground textures
            backBatch.Begin(SpriteSortMode.FrontToBack, null, null, null, null, null, _camera.Transform);

            level.DrawBackGroundAndGroundTexture(gameTime, backBatch);
            // Status overlays are drawn in world space inside the background batch, below the
            // player layer.
            this.DrawScreen();

            backBatch.End();

            //player textures,lower objects and NPCs
            playerBatch.Begin(SpriteSortMode.BackToFront, null, null, null, null, null, _camera.Transform);

            level.DrawPlayer(gameTime, playerBatch);
            level.DrawLowerObjects(gameTime, playerBatch);           
            playerBatch.End();

            //hidetexture and higher objects
            hideBatch.Begin(SpriteSortMode.FrontToBack, null, null, null, null, null, _camera.Transform);

            level.DrawHideTexture(gameTime, hideBatch);
            level.DrawTopObjects(gameTime, hideBatch);
            hideBatch.End();
            
            //final batch to overly everything
            hudBatch.Begin(SpriteSortMode.Deferred, null, null, null, null, null, globalTransformation) ;
            this.DrawHud();
            hudBatch.End();
            
            base.Draw(gameTime);
        }

        private void DrawScreen()
        {
            Texture2D statusTexture=null;


            // With time up, reaching the exit shows the win overlay, otherwise the lose overlay.
            if (level.TimeRemaining == TimeSpan.Zero)
            {
                if (level.ReachedExit)
                {
                    statusTexture = winOverlay;
                }
                else
                {
                    statusTexture = loseOverlay;
                }
            }
            else if (!level.Player.IsAlive)
            {
                statusTexture = diedOverlay;
            }

            // if player interacts with chest
            if (level.Player.IsNearChest)
            {
                // Being near a chest overrides every other status overlay.
                statusTexture = winOverlay;
            }

            if (statusTexture != null)
            {

                // The zero vector marks "no position yet"; the spot is fixed on the first frame an
                // overlay shows and stays put while the player moves. E.g. a 400x200 texture with
                // the player at (1000, 600) gives (800, 500), then Y becomes 620.
                if (this.statusPosition == this.nullVector)
                {
                    Vector2 statusSize = new Vector2(statusTexture.Width, statusTexture.Height);
                    this.statusPosition = level.Player.Position - statusSize / 2;
                    this.statusPosition.Y += 120;
                }
                
                // Draw status message; depth 0.2 sorts it after the ground texture (0.1) in this
                // FrontToBack batch, so the ground does not cover it.
                backBatch.Draw(statusTexture, this.statusPosition, null, Color.White, 0.0f, Vector2.Zero, 1.0f, SpriteEffects.None, 0.2f);
            }
            else if(statusTexture == null && this.statusPosition != this.nullVector)
            { this.statusPosition = this.nullVector; }
        }

        private void DrawHud()
        {
            Vector2 hudLocation = new Vector2(this.baseScreenSize.X/2, this.baseScreenSize.Y/2);
            Vector2 center = new Vector2(_camera.Transform.M11, _camera.Transform.M12);
            Vector2 mapBorder = new Vector2(this._camera.Position.X - (this.baseScreenSize.X / 2), this._camera.Position.Y - (this.baseScreenSize.Y / 2));
            Vector2 questTextPos = center + new Vector2(hudLocation.X, hudLocation.Y+400);
            Color cColor = Color.Black; //color of center-location

            //shows version info on left upperleft corner
            DrawShadowedString(hudFont, versionString, center, cColor);



            // display quest text
            float strLength = hudFont.MeasureString(questText).X;
            // Measured from the version string, this is the line height for the debug rows stacked
            // at two to five times it.
            float questTextHeight = hudFont.MeasureString(versionString).Y;


            foreach (NPC npc in level.enemiesInThisLevel)
            {
                if (npc.WaitForPlayer)
                {
                    // Frame and text are both offset by half the width of questText; the frame
                    // sits 10 to the left and 20 above the text.
                    hudBatch.Draw( this.questFrame, questTextPos-new Vector2((strLength/2)+10, 20), Color.White);
                    DrawShadowedString(hudFont, npc.WelcomeText, questTextPos - new Vector2((strLength / 2), 0), Color.Yellow);
                }

                // display the NPC's name
                if (npc.DisplayName)
                {
                    DrawShadowedString(debugFont, npc.Name, mapBorder, Color.Yellow);
                }
            }

            DrawShadowedString(debugFont, "Raw pos: " + level.Player.Position.X + " Y: " + (int)level.Player.Position.Y, center + new Vector2(0, questTextHeight * 2), Color.Yellow);

            //zoom stuff
            DrawShadowedString(debugFont, "Zoom: "+ this._camera.Zoom.ToString(), center + new Vector2(0, questTextHeight * 3), Color.Yellow);
			DrawShadowedString(debugFont, "CamPos: X:" + this._camera.Position.X.ToString() + " Y: " + this._camera.Position.Y.ToString(), center + new Vector2(0, questTextHeight * 4), Color.Yellow);

            // display the level we have loaded and which version is used
            DrawShadowedString(hudFont, "Level: " + level.lvlInfo.displayString, center + new Vector2(0, questTextHeight * 5), Color.Red);

            // Checked every frame, so this overrides the mouse visibility set in Initialize.
            if (level.Player.ShallShowInventory)
            {
                this.IsMouseVisible = true;

                // Subtracting half of the overlay size centres the overlay on hudLocation.
                Vector2 inventorySize = new Vector2(inventoryOverlay.Width, inventoryOverlay.Height);
                // position of first icon in inventory
                Vector2 firstIPosition;
                firstIPosition.X = hudLocation.X - 169;
                firstIPosition.Y = hudLocation.Y - 80;

                hudBatch.Draw(inventoryOverlay, hudLocation - (inventorySize / 2), Color.White);

                hudBatch.Draw(firstIcon, firstIPosition, Color.White); //1.Icon

            }
            else
            {
                //show mouse in game only in Inventory Case
                this.IsMouseVisible = false;
            }

            //draw buttons only when a touchpad is connected
            if (touchState.IsConnected)
                virtualGamePad.Draw(hudBatch);
        }

        private void DrawShadowedString(SpriteFont font, string value, Vector2 position, Color color)
        {
            // A black copy one pixel down and right goes first; in Deferred mode the coloured copy
            // is drawn over it.
            hudBatch.DrawString(font, value, position + new Vector2(1.0f, 1.0f), Color.Black, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1f);
            hudBatch.DrawString(font, value, position, color, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1f);
        }
    }
}
