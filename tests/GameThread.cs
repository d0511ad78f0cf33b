using System;
using System.Collections.Concurrent;
using System.IO;
using System.Runtime.ExceptionServices;
using System.Threading;
using Xunit;

// The tests share the game's static state (input, particles, cached maps), so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace XnaAnimationCreator.Tests
{
    /// <summary>Skips the test when no X display is there to open the game window.</summary>
    public sealed class NeedsDisplayFactAttribute : FactAttribute
    {
        public NeedsDisplayFactAttribute()
        {
            if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("DISPLAY"))) Skip = "needs a DISPLAY for the game window";
        }
    }

    /// <summary>
    /// MonoGame ties its graphics context to the thread that made it and takes one Game per process, so every test
    /// that needs the game runs on this one thread with one Game1.
    /// </summary>
    public static class GameThread
    {
        static readonly BlockingCollection<Action> _cola = new BlockingCollection<Action>();
        static Game1 _game;

        /// <summary>
        /// Saves made by the tests go to a folder of their own, not to the user's.
        /// </summary>
        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void SaveFolder()
        {
            Environment.SetEnvironmentVariable("XNA_STORAGE_DIR", Path.Combine(Path.GetTempPath(), "xnatests-" + Environment.ProcessId));
        }

        static GameThread()
        {
            new Thread(() => { foreach (Action a in _cola.GetConsumingEnumerable()) a(); }) { IsBackground = true }.Start();
        }

        public static void Run(Action<Game1> body)
        {
            ExceptionDispatchInfo error = null;
            using (ManualResetEventSlim hecho = new ManualResetEventSlim())
            {
                _cola.Add(() =>
                {
                    try
                    {
                        if (_game == null)
                        {
                            _game = new Game1();
                            _game.RunOneFrame();
                        }
                        body(_game);
                    }
                    catch (Exception e) { error = ExceptionDispatchInfo.Capture(e); }
                    hecho.Set();
                });
                hecho.Wait();
            }
            if (error != null) error.Throw();
        }
    }

}
