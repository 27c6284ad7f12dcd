using System;
using System.Collections.Concurrent;
using System.IO;
using System.Runtime.ExceptionServices;
using System.Text;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using RolePlaying;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RolePlaying.Tests
{
    /// <summary>
    /// One PlatformerGame for all tests, started with one frame and kept on its own thread, since
    /// MonoGame ties the graphics device to the thread that created the game.
    /// </summary>
    public static class GameThread
    {
        static readonly BlockingCollection<Action> work = new BlockingCollection<Action>();
        static PlatformerGame game;

        static Thread thread;

        static void Start()
        {
            // The game reads Content/Levels and Content/Armor relative to the working directory.
            Directory.SetCurrentDirectory(AppContext.BaseDirectory);
            Exception startError = null;
            var started = new ManualResetEventSlim();
            thread = new Thread(() =>
            {
                try
                {
                    game = new PlatformerGame();
                    game.RunOneFrame();
                }
                catch (Exception e) { startError = e; }
                started.Set();
                foreach (Action action in work.GetConsumingEnumerable())
                    action();
            });
            thread.IsBackground = true;
            thread.Start();
            started.Wait();
            if (startError != null)
                throw startError;
        }

        /// <summary>
        /// Runs a test's game work on the game's thread and rethrows what it throws.
        /// </summary>
        public static void Run(Action<PlatformerGame> test)
        {
            lock (work)
            {
                if (thread == null)
                    Start();
            }
            Exception error = null;
            var done = new ManualResetEventSlim();
            work.Add(() =>
            {
                try { test(game); }
                catch (Exception e) { error = e; }
                done.Set();
            });
            done.Wait();
            if (error != null)
                ExceptionDispatchInfo.Capture(error).Throw();
        }

        /// <summary>
        /// A level for a map of the test's own, made as LoadNextLevel makes one.
        /// </summary>
        public static Level NewLevel(PlatformerGame game, params string[] map)
        {
            using (Stream stream = new MemoryStream(Encoding.UTF8.GetBytes(string.Join("\n", map))))
                return new Level(game.Services, stream, "forest", 0, new Camera(game.GraphicsDevice.Viewport));
        }

        public static GameTime Frame(int index)
        {
            return new GameTime(TimeSpan.FromSeconds(index / 60.0), TimeSpan.FromSeconds(1 / 60.0));
        }

        /// <summary>
        /// Runs frames of 1/60 s with the keys held until the condition holds, at most maxFrames.
        /// </summary>
        public static int Step(Level level, int maxFrames, Func<bool> until, params Keys[] keys)
        {
            int frame = 0;
            while (frame < maxFrames && !until())
                level.Update(Frame(frame++), new KeyboardState(keys), new GamePadState(), new AccelerometerState(), DisplayOrientation.LandscapeLeft);
            return frame;
        }
    }
}
