/*
 * Checks rules that hold across the game: which maps are refused and why, the wrap from the last
 * level back to the first, and the Teacher's timing over a minute boundary. It also covers the
 * geometry helpers for rectangle overlap and circle hits, animation looping, and the
 * accelerometer's single initialization. Tests that need the game run inside Run, while the pure
 * geometry tests run without it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using RolePlaying;
using Xunit;
using static RolePlaying.Tests.GameThread;

namespace RolePlaying.Tests
{
    public class RuleTests
    {
        /// <summary>
        /// Each map is split on '|' into rows. Row 3 of the first case is one character short,
        /// "B...", which must be reported by line. The other cases cover an unknown character, no
        /// start, two starts, no exit and two exits. Assert.Throws checks the exact exception type,
        /// so the first case needs plain Exception.
        /// </summary>
        [Theory]
        [InlineData(typeof(Exception), "BBBBB|B1.XB|B...|BBBBB", "line 3")]
        [InlineData(typeof(NotSupportedException), "BBBBB|B1?XB|BBBBB", "'?'")]
        [InlineData(typeof(NotSupportedException), "BBBBB|B..XB|BBBBB", "must have a starting point")]
        [InlineData(typeof(NotSupportedException), "BBBBBB|B1.1XB|BBBBBB", "only have one starting point")]
        [InlineData(typeof(NotSupportedException), "BBBBB|B1..B|BBBBB", "must have an exit")]
        [InlineData(typeof(NotSupportedException), "BBBBBB|B1X.XB|BBBBBB", "only have one exit")]
        public void BadMapsAreRefused(Type expected, string map, string message)
        {
            Run(game => Assert.Contains(message, Assert.Throws(expected, () => NewLevel(game, map.Split('|'))).Message));
        }

        [Fact]
        public void AfterTheLastLevelTheFirstComesAgain()
        {
            Run(game =>
            {
                // The step that Space at an exit takes.
                var loadNextLevel = typeof(PlatformerGame).GetMethod("LoadNextLevel", BindingFlags.NonPublic | BindingFlags.Instance);
                loadNextLevel.Invoke(game, null);
                Assert.Equal("Stadt", Global.currentLevel.lvlInfo.displayString);
                loadNextLevel.Invoke(game, null);
                Assert.Equal("Wald", Global.currentLevel.lvlInfo.displayString);
            });
        }

        [Fact]
        public void TeacherKeepsItsPaceAcrossTheEndOfAMinute()
        {
            Run(game =>
            {
                // The hero is walled in, so the Teacher never comes near enough to wait.
                Level level = NewLevel(game,
                    "BBBBBBBBBBB",
                    "B1B.......B",
                    "BBB.......B",
                    "B....T....B",
                    "B.........B",
                    "B........XB",
                    "BBBBBBBBBBB");
                NPC teacher = level.enemiesInThisLevel.Single();
                var seen = new HashSet<Bullet>();
                double lastShot = double.NegativeInfinity;
                Vector2 facing = Vector2.Zero;
                int turns = 0;
                // Game time from 50 s to 70 s, frames of 1/60 s; the hero is put back when hit.
                for (int frame = 50 * 60; frame < 70 * 60; frame++)
                {
                    GameTime time = Frame(frame);
                    Vector2 before = teacher.Position;
                    level.Update(time, new KeyboardState(), new GamePadState(), new AccelerometerState(), DisplayOrientation.LandscapeLeft);
                    foreach (Bullet bullet in level.bulletsInThisLevel)
                        if (seen.Add(bullet))
                        {
                            // A bullet not seen before counts as a new fireball, and fireballs
                            // must be at least 3 s apart. Over 20 s that allows between 4 and 6 of
                            // them.
                            Assert.True(time.TotalGameTime.TotalSeconds - lastShot >= 3, "fireball at " + time.TotalGameTime);
                            lastShot = time.TotalGameTime.TotalSeconds;
                        }
                    // The way the Teacher walked this frame, one of the four unit steps.
                    Vector2 step = teacher.Position - before;
                    // Movement is reduced to a unit step along its larger axis. For example, (0.3,
                    // -1.2) becomes (0, -1). A frame without movement keeps the last facing, so
                    // pauses are not counted as turns.
                    step = Math.Abs(step.X) > Math.Abs(step.Y) ? new Vector2(Math.Sign(step.X), 0) : new Vector2(0, Math.Sign(step.Y));
                    if (step != Vector2.Zero && step != facing)
                        turns++;
                    if (step != Vector2.Zero)
                        facing = step;
                    if (!level.Player.IsAlive)
                        level.StartNewLife();
                }
                Assert.InRange(seen.Count, 4, 6);
                Assert.InRange(turns, 1, 20);
            });
        }

        [Fact]
        public void IntersectionDepthPointsAwayFromOther()
        {
            Rectangle tile = new Rectangle(64, 64, 64, 64);
            // The centres are 44 px apart on x, against a combined half-width of 22 + 32 = 54, so
            // the overlap is 10. It is negative because this box lies to the left. On y, the
            // centres are 36 apart against 20 + 32 = 52, giving -16. Boxes that only touch give
            // zero.
            Assert.Equal(new Vector2(-10, -16), new Rectangle(30, 40, 44, 40).GetIntersectionDepth(tile));
            Assert.Equal(new Vector2(10, 8), new Rectangle(118, 120, 44, 40).GetIntersectionDepth(tile));
            Assert.Equal(Vector2.Zero, new Rectangle(0, 0, 64, 64).GetIntersectionDepth(tile));
        }

        [Fact]
        public void CircleIntersectsOnlyWithinRadius()
        {
            Rectangle rect = new Rectangle(0, 0, 64, 64);
            // The nearest rectangle point to (74, 32) is (64, 32), 10 px away, which is inside
            // radius 20. At (84, 32) the distance is exactly 20, and that does not count.
            Assert.True(new Circle(new Vector2(74, 32), 20).Intersects(rect));
            // A centre inside the rectangle.
            Assert.True(new Circle(new Vector2(32, 32), 20).Intersects(rect));
            Assert.False(new Circle(new Vector2(84, 32), 20).Intersects(rect));
            Assert.False(new Circle(new Vector2(200, 200), 20).Intersects(rect));
        }

        [Fact]
        public void AnimationLoopsOrStopsOnLastFrame()
        {
            Run(game =>
            {
                Texture2D strip = new Texture2D(game.GraphicsDevice, 96, 32);
                SpriteBatch batch = new SpriteBatch(game.GraphicsDevice);
                GameTime quarter = new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(0.25));
                GameTime shortTick = new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(0.12));

                AnimationPlayer looping = new AnimationPlayer();
                looping.PlayAnimation(new Animation(strip, 0.1f, true));
                AnimationPlayer once = new AnimationPlayer();
                once.PlayAnimation(new Animation(strip, 0.1f, false));

                batch.Begin();
                looping.Draw(quarter, batch, Vector2.Zero, SpriteEffects.None);
                once.Draw(quarter, batch, Vector2.Zero, SpriteEffects.None);
                // After 0.25 s at 0.1 s a frame, the animation is on index 2.
                Assert.Equal(2, looping.FrameIndex);
                looping.Draw(shortTick, batch, Vector2.Zero, SpriteEffects.None);
                once.Draw(shortTick, batch, Vector2.Zero, SpriteEffects.None);
                batch.End();

                // Another 0.12 s brings the total to 0.37 s. The looping player has passed its
                // last index and wrapped to 0, while the one-shot player stays on index 2.
                Assert.Equal(0, looping.FrameIndex);
                Assert.Equal(2, once.FrameIndex);
            });
        }

        [Fact]
        public void AccelerometerInitializesOnce()
        {
            Run(game =>
            {
                // The game has already initialized the accelerometer, so a second call must throw,
                // and its state reports it inactive.
                Assert.Throws<InvalidOperationException>(() => Accelerometer.Initialize());
                Assert.False(Accelerometer.GetState().IsActive);
            });
        }
    }
}
