/*
 * Drives the running game through its levels, input, inventory, NPCs, bullets, scoring, screen
 * scaling, camera, virtual pad and level files, checking what each produces. Each test passes a
 * body to Run, which hands it the game, while NewLevel builds a Level from rows of map characters.
 * Step advances a level by frames while holding the given keys, and the test then asserts on the
 * result. Tests that change state the whole game shares, such as the back buffer size,
 * Global.Levels or a folder under Content/Levels, put it back in a finally block or right after
 * their checks, so later tests see the same game.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using RolePlaying;
using Xunit;
using static RolePlaying.Tests.GameThread;

namespace RolePlaying.Tests
{
    public class JobTests
    {
        // A walled room with the start and the exit apart.
        static readonly string[] OpenRoom =
        {
            "BBBBBBB",
            "B.....B",
            "B.....B",
            "B.1...B",
            "B.....B",
            "B....XB",
            "BBBBBBB",
        };

        [Fact]
        public void StartLoadsForestAndArmor()
        {
            Run(game =>
            {
                // The game starts on the forest level, whose display string is "Wald", and
                // armorList[0] must already be loaded with both textures filled in.
                Assert.Equal("Wald", Global.currentLevel.lvlInfo.displayString);
                ArmorItem helmet = Global.armorList[0];
                Assert.Equal("testhelm", helmet.name);
                Assert.Equal(ArmorType.helmet, helmet.type);
                Assert.NotNull(helmet.frontTex);
                Assert.NotNull(helmet.leftTex);
            });
        }

        [Fact]
        public void KeysWalkAndWallStops()
        {
            Run(game =>
            {
                Level level = NewLevel(game,
                    "BBBBBBBBBB",
                    "B........B",
                    "B........B",
                    "B..1...A.B",
                    "B........B",
                    "B........B",
                    "B.......XB",
                    "BBBBBBBBBB");
                Player player = level.Player;
                Vector2 start = player.Position;

                // While the inventory is shown, ten frames of holding D must leave the hero where
                // it was.
                player.ShallShowInventory = true;
                Step(level, 10, () => false, Keys.D);
                Assert.Equal(start, player.Position);
                player.ShallShowInventory = false;

                // The tile at column 7 blocks the hero. Its left edge is 7 * 64 = 448, so 300
                // frames of D leave the hero's right edge resting exactly there, and the row is
                // unchanged because only sideways keys were held.
                Step(level, 300, () => false, Keys.D);
                Assert.Equal(7 * 64, player.BoundingRectangle.Right);
                Assert.Equal(start.Y, player.Position.Y);

                Vector2 before = player.Position;
                Step(level, 10, () => false, Keys.A);
                Assert.True(player.Position.X < before.X);
                before = player.Position;
                Step(level, 10, () => false, Keys.W);
                Assert.True(player.Position.Y < before.Y);
                before = player.Position;
                Step(level, 10, () => false, Keys.S);
                Assert.True(player.Position.Y > before.Y);
            });
        }

        [Fact]
        public void GemsScoreAndStackInInventory()
        {
            Run(game =>
            {
                Level level = NewLevel(game,
                    "BBBBBBBBB",
                    "B.......B",
                    "B.......B",
                    "B.1I..i.B",
                    "B.......B",
                    "B......XB",
                    "BBBBBBBBB");
                // The object in slot 0 is kept so the test can later see the second pickup merge
                // into it.
                GameObject first = level.objectsInThisLevel[0];

                // Walking right first picks up the object at column 3, worth 30 points, and takes
                // one inventory slot, leaving 9 free.
                Step(level, 300, () => level.objectsInThisLevel.Count == 1, Keys.D);
                Assert.Equal(30, level.Score);
                Assert.DoesNotContain(first, level.objectsInThisLevel);
                Assert.Equal(9, level.Player.FreeSpaceInInv());

                // The second pickup adds another 30, making 60, but it uses no new slot: free
                // space stays 9 and the first object's count becomes 2, so it stacked.
                Step(level, 300, () => level.objectsInThisLevel.Count == 0, Keys.D);
                Assert.Equal(60, level.Score);
                Assert.Equal(9, level.Player.FreeSpaceInInv());
                Assert.Equal(2, first.count);
            });
        }

        [Fact]
        public void StandingOnChestSetsIsNearChest()
        {
            Run(game =>
            {
                Level level = NewLevel(game,
                    "BBBBBBB",
                    "B.....B",
                    "B.....B",
                    "B.1C..B",
                    "B.....B",
                    "B....XB",
                    "BBBBBBB");
                Assert.False(level.Player.IsNearChest);

                // The hero's box spans the chest's column and the next one.
                Step(level, 300, () => level.Player.BoundingRectangle.Right > 4 * 64, Keys.D);
                Assert.True(level.Player.BoundingRectangle.Left < 4 * 64);
                Assert.True(level.Player.IsNearChest);

                // Once the hero's left edge reaches 256, it no longer overlaps the chest's column,
                // and the flag must clear.
                Step(level, 300, () => level.Player.BoundingRectangle.Left >= 4 * 64, Keys.D);
                Assert.False(level.Player.IsNearChest);
            });
        }

        [Fact]
        public void NpcsNoticeNearPlayer()
        {
            Run(game =>
            {
                Level level = NewLevel(game,
                    "BBBBBBBBBBBBBBB",
                    "B.............B",
                    "B.1...........B",
                    "B.............B",
                    "B.G...T...W...B",
                    "B.............B",
                    "B............XB",
                    "BBBBBBBBBBBBBBB");
                // Map letters G, T and W must produce the three NPC types in reading order.
                Assert.Equal(new[] { "Girl", "Teacher", "Wizard" }, level.enemiesInThisLevel.Select(n => n.GetType().Name));

                foreach (NPC npc in level.enemiesInThisLevel)
                {
                    // At 40 px to the side the NPC waits for the hero. At 60 px above it only
                    // shows its name, and at 100 px above it does neither. So the waiting range
                    // ends between 40 and 60 px, and the name range ends between 60 and 100 px.
                    level.Player.Position = npc.Position + new Vector2(40, 0);
                    Step(level, 1, () => false);
                    Assert.True(npc.WaitForPlayer);

                    level.Player.Position = npc.Position + new Vector2(0, -60);
                    Step(level, 1, () => false);
                    Assert.False(npc.WaitForPlayer);
                    Assert.True(npc.DisplayName);

                    level.Player.Position = npc.Position + new Vector2(0, -100);
                    Step(level, 1, () => false);
                    Assert.False(npc.WaitForPlayer);
                    Assert.False(npc.DisplayName);
                }

                // A frame of the game with the player at the forest's Wizard draws its quest text.
                NPC wizard = Global.currentLevel.enemiesInThisLevel.Last();
                // This frame runs through the whole game on Global.currentLevel instead of a level
                // built for the test.
                Global.currentLevel.Player.Position = wizard.Position + new Vector2(40, 0);
                game.RunOneFrame();
                Assert.True(wizard.WaitForPlayer);
            });
        }

        [Fact]
        public void ExitTurnsTimeIntoScore()
        {
            Run(game =>
            {
                Level level = NewLevel(game,
                    "BBBBBBB",
                    "B.....B",
                    "B.....B",
                    "B.1.X.B",
                    "B.....B",
                    "BBBBBBB");
                // X sits two tiles right of the start, so holding D reaches it well within 300
                // frames.
                Step(level, 300, () => level.ReachedExit, Keys.D);
                Assert.True(level.ReachedExit);

                TimeSpan time = level.TimeRemaining;
                int score = level.Score;
                Step(level, 3, () => false);
                // Once the exit is reached, remaining time turns into score at 5 points a second.
                // If the three frames take 2 s off the clock, the score must rise by exactly 10.
                int seconds = (int)(time - level.TimeRemaining).TotalSeconds;
                Assert.True(seconds > 0);
                Assert.Equal(score + seconds * 5, level.Score);
            });
        }

        [Fact]
        public void DeathRetryAndTimeRunningOut()
        {
            Run(game =>
            {
                Level level = NewLevel(game, OpenRoom);
                Vector2 start = level.Player.Position;
                Step(level, 20, () => false, Keys.D);

                // After the hero dies, five frames must leave the clock where it was.
                level.Player.OnKilled();
                Assert.False(level.Player.IsAlive);
                TimeSpan time = level.TimeRemaining;
                Step(level, 5, () => false);
                Assert.Equal(time, level.TimeRemaining);

                // A new life must put the hero back at the map's start point, not where it died.
                level.StartNewLife();
                Assert.True(level.Player.IsAlive);
                Assert.Equal(start, level.Player.Position);

                // One update whose elapsed game time is a minute longer than the time remaining
                // must clamp the clock at zero rather than let it go negative.
                TimeSpan longer = level.TimeRemaining + TimeSpan.FromMinutes(1);
                level.Update(new GameTime(longer, longer), new KeyboardState(), new GamePadState(), new AccelerometerState(), DisplayOrientation.LandscapeLeft);
                Assert.Equal(TimeSpan.Zero, level.TimeRemaining);
            });
        }

        [Fact]
        public void TeacherWalksAndFiresFireballThatKillsAndLeavesLevel()
        {
            Run(game =>
            {
                // The Teacher is too far from the hero's row and column to reach them in 5 s.
                Level level = NewLevel(game,
                    "BBBBBBBBBBBBB",
                    "B1..........B",
                    "B...........B",
                    "B...........B",
                    "B...........B",
                    "B...........B",
                    "B.......T...B",
                    "B...........B",
                    "B..........XB",
                    "BBBBBBBBBBBBB");
                NPC teacher = level.enemiesInThisLevel.Single();
                Vector2 start = teacher.Position;
                // The returned frame number is reused below, so the extra bullet update keeps to
                // the same game clock.
                int frame = Step(level, 300, () => level.bulletsInThisLevel.Count > 0);
                Assert.NotEqual(start, teacher.Position);
                Bullet fireball = Assert.Single(level.bulletsInThisLevel);

                // Spawned ahead of the Teacher in its facing, and flying on that way.
                Func<Vector2, FaceDirection> facing = v => Math.Abs(v.X) > Math.Abs(v.Y)
                    ? (v.X < 0 ? FaceDirection.Left : FaceDirection.Right)
                    : (v.Y < 0 ? FaceDirection.Up : FaceDirection.Down);
                Assert.Equal(fireball.fireDirection, facing(fireball.Position - teacher.Position));
                Vector2 before = fireball.Position;
                fireball.Update(Frame(frame));
                Assert.Equal(fireball.fireDirection, facing(fireball.Position - before));
                Assert.True(level.Player.IsAlive);

                Rectangle target = level.Player.BoundingRectangle;
                // This bullet starts 10 px right of the hero's box, level with its centre, and
                // flies left into it. The second starts at x = 2 flying left, so it is about to
                // cross the level's left edge.
                Bullet hit = new Bullet(Frame(0), level, new Vector2(target.Right + 10, target.Center.Y), null, null, FaceDirection.Left);
                Bullet leaving = new Bullet(Frame(0), level, new Vector2(2, 100), null, null, FaceDirection.Left);
                level.bulletsInThisLevel.Add(hit);
                level.bulletsInThisLevel.Add(leaving);

                // One frame is enough for the close bullet to kill the hero and be removed from
                // the list.
                Step(level, 1, () => false);
                Assert.False(level.Player.IsAlive);
                Assert.DoesNotContain(hit, level.bulletsInThisLevel);
                // The hero is revived so the next frame runs with a live player.
                level.StartNewLife();

                // As in a frame of the game: a bullet that left is drawn once more, then removed.
                SpriteBatch batch = new SpriteBatch(game.GraphicsDevice);
                batch.Begin();
                level.DrawTopObjects(Frame(1), batch);
                batch.End();
                Step(level, 1, () => false);
                Assert.True(leaving.isDestroyed);
                Assert.DoesNotContain(leaving, level.bulletsInThisLevel);
            });
        }

        [Fact]
        public void InventoryStandsAtTheCentreOfASmallScreen()
        {
            Run(game =>
            {
                // The game's graphics device manager is switched to a windowed 800x480 back
                // buffer, so the inventory's placement can be checked at a known small size.
                GraphicsDeviceManager graphics = (GraphicsDeviceManager)game.Services.GetService(typeof(IGraphicsDeviceService));
                graphics.IsFullScreen = false;
                graphics.PreferredBackBufferWidth = 800;
                graphics.PreferredBackBufferHeight = 480;
                graphics.ApplyChanges();
                try
                {
                    Global.currentLevel.Player.ShallShowInventory = true;
                    // The game's Update rescales to the new back buffer; its Draw then goes to a
                    // target that can be read back.
                    game.RunOneFrame();
                    // This 800x480 target matches the back buffer, so each pixel of the drawn
                    // frame can be read back.
                    RenderTarget2D screen = new RenderTarget2D(game.GraphicsDevice, 800, 480);
                    game.GraphicsDevice.SetRenderTarget(screen);
                    // Draw is non-public on PlatformerGame, so it is called through reflection to
                    // send one frame into the render target.
                    typeof(PlatformerGame).GetMethod("Draw", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(game, new object[] { Frame(1) });
                    game.GraphicsDevice.SetRenderTarget(null);
                    Color[] pixels = new Color[800 * 480];
                    screen.GetData(pixels);

                    Color[] inventory = new Color[1];
                    // One texel at (250, 150) of the inventory overlay is the reference colour.
                    game.Content.Load<Texture2D>("Overlays/inventory").GetData(0, new Rectangle(250, 150, 1, 1), inventory, 0, 1);
                    // Index 240 * 800 + 400 is pixel (400, 240), the centre of the 800x480 frame,
                    // where the scaled inventory must show that colour.
                    Assert.Equal(inventory[0], pixels[240 * 800 + 400]);
                    // Where the unscaled overlay would stand.
                    Assert.NotEqual(inventory[0], pixels[440 * 800 + 760]);
                }
                finally
                {
                    // This restores the game's shared state, with the inventory closed and full
                    // screen restored, and runs a frame to apply it before the next test.
                    Global.currentLevel.Player.ShallShowInventory = false;
                    graphics.IsFullScreen = true;
                    graphics.ApplyChanges();
                    game.RunOneFrame();
                }
            });
        }

        [Fact]
        public void CameraFollowsPlayerAndClampsZoom()
        {
            Run(game =>
            {
                Level level = Global.currentLevel;
                Camera camera = new Camera(game.GraphicsDevice.Viewport);
                // Right after an update, the camera is expected to sit on the hero's position.
                camera.UpdateCamera(game.GraphicsDevice.Viewport, level.Player);
                Assert.Equal(level.Player.Position, camera.Position);

                // A large step up must stop the zoom at 2.0, and a large step down must stop it at
                // 1.5.
                camera.AdjustZoom(1.0f);
                Assert.Equal(2.0f, camera.Zoom);
                camera.AdjustZoom(-5.0f);
                Assert.Equal(1.5f, camera.Zoom);
            });
        }

        [Fact]
        public void VirtualGamePadMergesTouchAndPad()
        {
            Run(game =>
            {
                // This scale maps the pad's 1920x1080 layout onto an 800x480 screen. Touch
                // positions are given in screen pixels.
                Matrix scale = Matrix.CreateScale(800 / 1920f, 480 / 1080f, 1);
                VirtualGamePad pad = new VirtualGamePad(new Vector2(1920, 1080), scale, game.Content.Load<Texture2D>("Sprites/VirtualControlArrow"));
                // Bottom-right: the A button; bottom-left: the left arrow, in 800x480 pixels.
                Vector2 onA = new Vector2(763, 441);
                Vector2 onLeft = new Vector2(37, 441);

                Func<TouchLocationState, Vector2, GamePadState> touch = (state, position) =>
                    pad.GetState(new TouchCollection(new[] { new TouchLocation(1, state, position) }), new GamePadState());

                // Pressed and Moved touches count as held buttons, but a Released touch does not.
                // A touch at the screen centre hits no button.
                Assert.True(touch(TouchLocationState.Pressed, onA).IsButtonDown(Buttons.A));
                Assert.True(touch(TouchLocationState.Moved, onLeft).IsButtonDown(Buttons.DPadLeft));
                Assert.False(touch(TouchLocationState.Released, onA).IsButtonDown(Buttons.A));
                Assert.False(touch(TouchLocationState.Pressed, new Vector2(400, 240)).IsButtonDown(Buttons.A));

                GamePadState realBack = new GamePadState(Vector2.Zero, Vector2.Zero, 0, 0, Buttons.Back);
                // With no touches, buttons held on the real pad pass through, and no virtual
                // button is added.
                GamePadState merged = pad.GetState(new TouchCollection(), realBack);
                Assert.True(merged.IsButtonDown(Buttons.Back));
                Assert.False(merged.IsButtonDown(Buttons.A));
            });
        }

        [Fact]
        public void LevelFilesAreReadAndChecked()
        {
            Run(game => LevelFiles());
        }

        static void LevelFiles()
        {
            LevelInfo forest = Technicals.GetLevelInformation("forest");
            Assert.Equal("Wald", forest.displayString);
            // 1920 / 64 = 30 tiles across and 1088 / 64 = 17 tiles down, which matches the tile
            // counts read from the forest's file.
            Assert.Equal(new[] { 1920, 1088, 0, 30, 17 }, new[] { forest.width, forest.height, forest.lvlIndex, forest.tileCountX, forest.tileCountY });

            // A folder whose file lacks the index is refused, and GetLevels skips it for not
            // holding two files.
            Directory.CreateDirectory("Content/Levels/broken");
            try
            {
                // The file gives a display name, width and height but no index, so reading it must
                // fail with an exception naming the folder.
                File.WriteAllLines("Content/Levels/broken/broken.ldf", new[] { "DisplayName:Kaputt", "Width:640", "Height:640" });
                Exception refused = Assert.Throws<Exception>(() => Technicals.GetLevelInformation("broken"));
                Assert.Contains("broken", refused.Message);

                // GetLevels appends to the shared Global.Levels. Only what it adds is compared,
                // and then removed, so the list stays as the game built it.
                int before = Global.Levels.Count;
                Technicals.GetLevels();
                Assert.Equal(new[] { "city", "forest" }, Global.Levels.Skip(before).Select(l => l.folderName).OrderBy(n => n));
                Global.Levels.RemoveRange(before, Global.Levels.Count - before);
            }
            finally
            {
                // Deleting the folder in finally keeps the broken level from reaching later tests,
                // even if an assert failed.
                Directory.Delete("Content/Levels/broken", true);
            }
        }
    }
}
