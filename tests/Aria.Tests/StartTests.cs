/*
 * Checks the startup screens and the menus, feeding each one synthetic pad input from Play.Press
 * and reading the text of message boxes through a private field. The tests rely on the background
 * and main menu placed at startup, push further screens over them and clear those with Play.Reset.
 * Trial mode stays on except inside one try block that restores it. The last test plays two games
 * from the main menu and returns to it each time, checking that the second game leaves a single
 * bloom component and a single song handler.
 */
using System.Linq;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Aria.Tests
{
    public class StartTests
    {
        /// <summary>
        /// Down presses always come from pad 0; only the confirming A press uses the given pad.
        /// </summary>
        static void Choose(MenuScreen menu, int entry, int pad = 0)
        {
            for (int i = 0; i < entry; i++)
                menu.HandleInput(Play.Press(Buttons.DPadDown));
            menu.HandleInput(Play.Press(Buttons.A, pad));
        }

        static string Message(GameScreen screen)
        {
            // IsType fails the test if the screen is not a message box.
            return Play.Get<string>(Assert.IsType<MessageBoxScreen>(screen), "message");
        }

        [Fact]
        public void StartShowsTheMainMenuOverTheBackground() => Play.Do(() =>
        {
            GameScreen[] screens = Play.Screens.GetScreens();
            Assert.IsType<BackgroundScreen>(screens[0]);
            Assert.IsType<MainMenuScreen>(screens[1]);
            Assert.Equal(WorldRules.defaultShipRadius, WorldRules.ShipRadius);
            // Two songs match the two copies of beat.ogg that Start placed, at the top of the
            // music folder and in Beats.
            Assert.Equal(2, WorldRules.LoadedSongs.Count);
            Assert.Same(Play.Audio, Play.Game.Components.OfType<AudioManager>().Single());
        });

        [Fact]
        public void TrialAnswersSorryAndBuyBuysNothing() => Play.Do(() =>
        {
            MainMenuScreen menu = new MainMenuScreen();
            Play.Screens.AddScreen(menu);
            // Entry 1 answers with the trial message, and entry 5 is Buy.
            Choose(menu, 1);
            Assert.StartsWith("Sorry, only for full game!", Message(Play.Top));
            Play.Reset();
            menu = new MainMenuScreen();
            Play.Screens.AddScreen(menu);
            Choose(menu, 5);
            Assert.StartsWith("This account does not have purchasing privileges.", Message(Play.Top));
            // Trial mode is still on after the failed purchase.
            Assert.True(Guide.IsTrialMode);
            Play.Reset();
        });

        [Fact]
        public void MenuSelectionFollowsItsEntryAndCancelLeaves() => Play.Do(() =>
        {
            MainMenuScreen menu = new MainMenuScreen();
            Play.Screens.AddScreen(menu);
            // Six down presses reach Exit, the last entry while Buy is present.
            for (int i = 0; i < 6; i++)
                menu.HandleInput(Play.Press(Buttons.DPadDown));
            try
            {
                // Outside trial mode the Buy entry above Exit goes; Exit stays selected.
                Guide.IsTrialMode = false;
                menu.Update(Play.Frame, false, false);
                // Pad 2 confirms, so a pad other than the one that moved the selection still
                // works.
                menu.HandleInput(Play.Press(Buttons.A, 2));
                Assert.StartsWith("Exit Aria?", Message(Play.Top));
                // B cancels the exit box, which then starts closing.
                Play.Top.HandleInput(Play.Press(Buttons.B));
                Assert.True(Play.Top.IsExiting);
            }
            finally
            {
                // Restored even if an assertion fails, since later tests expect trial mode.
                Guide.IsTrialMode = true;
            }
            HowToPlayMenuScreen help = new HowToPlayMenuScreen();
            Play.Screens.AddScreen(help);
            Choose(help, 1);
            Assert.IsType<CastScreen>(Play.Top);
            // B goes to the help menu itself, not to the cast screen on top of it, and still makes
            // the help menu exit.
            help.HandleInput(Play.Press(Buttons.B));
            Assert.True(help.IsExiting);
            Play.Reset();
        });

        [Fact]
        public void PlayGameLoadsTheArenaAndASecondGameNamesTheSameSong() => Play.Do(() =>
        {
            WorldRules.GameMode = 0;
            for (int round = 0; round < 2; round++)
            {
                Choose((MenuScreen)Play.Screens.GetScreens().Last(), 0);
                // Up to 300 frames for loading to finish.
                for (int i = 0; i < 300 && !(Play.Top is GameplayScreen); i++)
                    Play.Frames(1);
                GameplayScreen game = Assert.IsType<GameplayScreen>(Play.Top);
                World world = Play.Get<World>(game, "world");
                Assert.IsType<WorldActor>(world.Actors[0]);
                // Five actors exist before any ship joins, with the WorldActor first.
                Assert.Equal(5, world.Actors.Count);
                Assert.Empty(world.playingShips);
                Play.Frames(2);
                Assert.True(Play.Get<bool>(game, "validName"));
                // The first game's bloom component and media handlers left with it.
                Assert.Single(Play.Game.Components.OfType<BloomComponent>());
                // The private static ActiveSongChanged field is found in the game's own assembly;
                // exactly one handler must be attached on the second game too.
                var songChanged = typeof(AriaGame).Assembly.GetType("Microsoft.Xna.Framework.Media.MediaPlayer").GetField("ActiveSongChanged", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
                Assert.Single(((System.Delegate)songChanged.GetValue(null)).GetInvocationList());
                // Back to the menu, as the pause menu's Quit does.
                LoadingScreen.Load(Play.Screens, (s, e) => { Play.Screens.AddScreen(new BackgroundScreen()); Play.Screens.AddScreen(new MainMenuScreen()); }, false);
                for (int i = 0; i < 300 && !(Play.Top is MainMenuScreen); i++)
                    Play.Frames(1);
                Assert.IsType<MainMenuScreen>(Play.Top);
            }
        });
    }
}
