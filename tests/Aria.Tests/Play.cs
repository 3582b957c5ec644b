/*
 * Hosts one instance of the game on a single background thread that every test shares. A static
 * constructor starts a worker that runs queued actions one at a time, in order. Do posts each test
 * body to that worker and blocks until it finishes, rethrowing any exception with its original
 * stack. The first Do also queues Start, which builds a temporary home holding the test song,
 * points the home variables at it, copies the built Content, runs one frame and caches the screen
 * and audio managers. Test parallelization is disabled, so only one test drives the game at a
 * time.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Aria.Tests
{
    /// <summary>
    /// Runs the game's own Game class on one thread, which all tests share: its window, device
    /// and audio live there. Home is a fresh folder whose music folder holds the test song, once at
    /// its top and once in the playlist Beats.
    /// </summary>
    static class Play
    {
        /// <summary>
        /// Actions are taken in the order they were added, by the one worker thread, so the game is
        /// always touched from the thread that created it.
        /// </summary>
        static readonly BlockingCollection<Action> work = new BlockingCollection<Action>();
        /// <summary>
        /// Set before Start is queued, so a Start that throws is not retried; later calls then fail
        /// at the Assert.NotNull(Game) check.
        /// </summary>
        static bool started;
        public static AriaGame Game;
        public static ScreenManager Screens;
        public static AudioManager Audio;
        /// <summary>
        /// Zero total time and a 1/60 s step, for calling a screen's Update directly outside the
        /// game loop.
        /// </summary>
        public static readonly GameTime Frame = new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(1 / 60.0));

        static Play()
        {
            // GetConsumingEnumerable blocks while the queue is empty, and IsBackground lets the
            // process exit without the loop ending.
            new Thread(() => { foreach (Action a in work.GetConsumingEnumerable()) a(); }) { IsBackground = true }.Start();
        }

        static void Start()
        {
            // The Guid gives each run its own folder.
            string home = Path.Combine(Path.GetTempPath(), "aria-tests-" + Guid.NewGuid());
            Directory.CreateDirectory(Path.Combine(home, "Music", "Beats"));
            File.Copy(Path.Combine(AppContext.BaseDirectory, "Music", "beat.ogg"), Path.Combine(home, "Music", "beat.ogg"));
            File.Copy(Path.Combine(AppContext.BaseDirectory, "Music", "beat.ogg"), Path.Combine(home, "Music", "Beats", "beat.ogg"));
            // These are set before AriaGame is constructed, so anything the game reads from them
            // while it starts sees the temporary folder.
            Environment.SetEnvironmentVariable("HOME", home);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(home, ".config"));
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(home, ".local", "share"));
            // Five levels up from the test output reaches the repository root, and the
            // configuration folder comes from the output path; for …/bin/Debug/net10.0/ the parent
            // name is Debug.
            Copy(Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../../src/Aria/bin", new DirectoryInfo(AppContext.BaseDirectory).Parent.Name, "net10.0/Content")), Path.Combine(AppContext.BaseDirectory, "Content"));
            Game = new AriaGame();
            // The components are looked up only after a frame has run; Single throws unless
            // exactly one ScreenManager is present.
            Game.RunOneFrame();
            Screens = Game.Components.OfType<ScreenManager>().Single();
            Audio = (AudioManager)Game.Services.GetService(typeof(AudioManager));
        }

        static void Copy(string from, string to)
        {
            // Each file is written to the same relative path under the target, overwriting an
            // existing copy, and its folder is created first, so empty source folders are not
            // copied.
            foreach (string file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
            {
                string target = Path.Combine(to, Path.GetRelativePath(from, file));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target, true);
            }
        }

        /// <summary>Runs the test body on the game's thread, starting the game first.</summary>
        public static void Do(Action action)
        {
            if (!started)
            {
                started = true;
                Run(Start);
            }
            Assert.NotNull(Game);
            Run(action);
        }

        static void Run(Action action)
        {
            Exception error = null;
            using (ManualResetEventSlim done = new ManualResetEventSlim())
            {
                // The exception is caught inside the action so the worker thread keeps running,
                // and done is set on success and on failure alike.
                work.Add(() => { try { action(); } catch (Exception e) { error = e; } done.Set(); });
                done.Wait();
            }
            if (error != null)
                ExceptionDispatchInfo.Capture(error).Throw();
        }

        /// <summary>Runs whole frames of the game: input, update, draw.</summary>
        public static void Frames(int count)
        {
            // RunOneFrame runs on the caller's thread, so this belongs inside a Do body.
            for (int i = 0; i < count; i++)
                Game.RunOneFrame();
        }

        /// <summary>Input in which the pad pressed the buttons this frame.</summary>
        public static InputState Press(Buttons buttons, int pad = 0)
        {
            InputState input = new InputState();
            // D-pad directions are mirrored from the same flags into GamePadDPad; only the given
            // pad's current state is set, and every other state stays at its default.
            ButtonState Dpad(Buttons b) { return (buttons & b) != 0 ? ButtonState.Pressed : ButtonState.Released; }
            input.CurrentGamePadStates[pad] = new GamePadState(new GamePadThumbSticks(), new GamePadTriggers(),
                new GamePadButtons(buttons), new GamePadDPad(Dpad(Buttons.DPadUp), Dpad(Buttons.DPadDown), Dpad(Buttons.DPadLeft), Dpad(Buttons.DPadRight)));
            return input;
        }

        /// <summary>
        /// The last screen in the list is the topmost; Last throws if there are none.
        /// </summary>
        public static GameScreen Top { get { return Screens.GetScreens().Last(); } }

        /// <summary>Removes every screen but the first two (background and main menu).</summary>
        public static void Reset()
        {
            // Indexes 0 and 1 are kept, the background and main menu placed at startup.
            foreach (GameScreen screen in Screens.GetScreens().Skip(2))
                Screens.RemoveScreen(screen);
        }

        public static T Get<T>(object o, string field)
        {
            // Only instance non-public fields of the object's runtime type are found; a missing
            // name leaves GetField null, and a wrong T fails at the cast.
            return (T)o.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }
    }
}
