using System;
using System.Collections.Generic;
using System.Xml.Serialization;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Aria
{
    /// <summary>
    /// The main menu screen is the first thing displayed when the game starts up.
    /// </summary>
    class MainMenuScreen : MenuScreen
    {
        /// <summary>
        /// Pending storage device selector started by Play Game or View High Scores. It is read
        /// only while playGame or viewScores is set.
        /// </summary>
        IAsyncResult result;
        MenuEntry buyMenuEntry;
        /// <summary>
        /// True until a selector returns a device, and again after one returns none. While it is
        /// false, IsConnected on the stored device decides whether to ask again.
        /// </summary>
        bool noDevice = true;
        bool playGame = false;
        bool viewScores = false;

        /// <summary>
        /// Constructor fills in the menu contents.
        /// </summary>
        public MainMenuScreen() 
            : base()
        {
            // Create our menu entries.
            MenuEntry playGameMenuEntry     = new MenuEntry("Play Game");
            MenuEntry optionsMenuEntry      = new MenuEntry("Options");
            MenuEntry howToPlayMenuEntry    = new MenuEntry("How to Play");
            MenuEntry highScoresMenuEntry   = new MenuEntry("View High Scores");
            MenuEntry creditsMenuEntry      = new MenuEntry("Credits");
            buyMenuEntry                    = new MenuEntry("Buy!");
            MenuEntry exitMenuEntry         = new MenuEntry("Exit");

            playGameMenuEntry.Selected      += new EventHandler<PlayerEventArgs>(PlayGameMenuEntrySelected);
            optionsMenuEntry.Selected       += new EventHandler<PlayerEventArgs>(OptionsMenuEntrySelected);
            howToPlayMenuEntry.Selected     += new EventHandler<PlayerEventArgs>(HowToPlayMenuEntrySelected);
            highScoresMenuEntry.Selected    += new EventHandler<PlayerEventArgs>(ViewHighScoresMenuEntrySelected);
            creditsMenuEntry.Selected       += new EventHandler<PlayerEventArgs>(CreditsMenuEntrySelected);
            buyMenuEntry.Selected           += new EventHandler<PlayerEventArgs>(BuyMenuEntrySelected);
            exitMenuEntry.Selected          += new EventHandler<PlayerEventArgs>(ExitMenuEntrySelected);

            // Add entries to the menu.
            MenuEntries.Add(playGameMenuEntry);
            MenuEntries.Add(optionsMenuEntry);
            MenuEntries.Add(howToPlayMenuEntry);
            MenuEntries.Add(highScoresMenuEntry);
            MenuEntries.Add(creditsMenuEntry);
            MenuEntries.Add(buyMenuEntry);
            MenuEntries.Add(exitMenuEntry);
        }
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            // If the guide is showing us the storage device selector, then see if
            // the player has picked one.

            if (viewScores && result.IsCompleted)
            {
                WorldRules.device = Guide.EndShowStorageDeviceSelector(result);
                if (WorldRules.device != null)
                {
                    noDevice = false;
                    ViewHighScores();
                }
                else
                    noDevice = true;
                viewScores = false;
            }

            if (playGame && result.IsCompleted)
            {
                WorldRules.device = Guide.EndShowStorageDeviceSelector(result);
                if (WorldRules.device != null)
                {
                    noDevice = false;
                    PlayGame();
                }
                else
                    noDevice = true;
                playGame = false;
            }

            // Drops the Buy entry once the game is no longer in trial mode, including after a
            // purchase during play. Removing it when already absent does nothing.
            if (!Guide.IsTrialMode)
                MenuEntries.Remove(buyMenuEntry);
        }

        #region Handle Input

        /// <summary>
        /// Event handler for when the Play Game menu entry is selected.
        /// </summary>
        private void PlayGameMenuEntrySelected(object sender, EventArgs e)
        {
            // Trial play is forced into Verse mode.
            if (Guide.IsTrialMode)
                WorldRules.GameMode = GameMode.Verse;

            // Only modes other than Verse and Team need a storage device. Those modes start
            // straight away without one.
            if ((WorldRules.GameMode != GameMode.Verse && WorldRules.GameMode != GameMode.Team) && 
                (noDevice || !WorldRules.device.IsConnected))
            {
                result = Guide.BeginShowStorageDeviceSelector(null, null);
                playGame = true;
            }
            else
                PlayGame();
        }
        private void PlayGame()
        {
            // With no user songs, the player must accept default music before loading starts.
            // Declining leaves them on the menu.
            if (WorldRules.LoadedSongs.Count > 0)
                LoadingScreen.Load(ScreenManager, new EventHandler<EventArgs>(LoadGameplayScreen), true);
            else
            {
                string message = "No user songs found.  Start with default music?";
                MessageBoxScreen confirmStartMessageBox = new MessageBoxScreen(message);

                confirmStartMessageBox.Accepted += NoMusicAccepted;
                ScreenManager.AddScreen(confirmStartMessageBox);
            }
        }

        void NoMusicAccepted(object sender, EventArgs e)
        {
            LoadingScreen.Load(ScreenManager, new EventHandler<EventArgs>(LoadGameplayScreen), true);
        }

        /// <summary>
        /// Creates the gameplay screen once loading has finished.
        /// </summary>
        private void LoadGameplayScreen(object sender, EventArgs e)
        {
            GameplayScreen gps = new GameplayScreen();

            // The screen manager is assigned before Initialize, which may rely on it, and before
            // the screen is added.
            gps.ScreenManager = this.ScreenManager;
            gps.Initialize();
            ScreenManager.AddScreen(gps);
        }

        /// <summary>
        /// Event handler for when the Options menu entry is selected.
        /// </summary>
        void OptionsMenuEntrySelected(object sender, EventArgs e)
        {
            if (Guide.IsTrialMode)
            {
                MessageBoxScreen scorePopup = new MessageBoxScreen("Sorry, only for full game!",
                                                                   false);

                ScreenManager.AddScreen(scorePopup);
            }
            else
                ScreenManager.AddScreen(new OptionsMenuScreen());
        }


        /// <summary>
        /// Event handler for when the How to Play menu entry is selected.
        /// </summary>
        void HowToPlayMenuEntrySelected(object sender, EventArgs e)
        {
            ScreenManager.AddScreen(new HowToPlayMenuScreen());
        }

        /// <summary>
        /// Event handler for when the View High Scores menu entry is selected.
        /// </summary>
        void ViewHighScoresMenuEntrySelected(object sender, EventArgs e)
        {
            if (Guide.IsTrialMode)
            {
                MessageBoxScreen scorePopup = new MessageBoxScreen("Sorry, only for full game!",
                                                                   false);

                ScreenManager.AddScreen(scorePopup);
            }
            else
            {
                if (noDevice || !WorldRules.device.IsConnected)
                {
                    result = Guide.BeginShowStorageDeviceSelector(null, null);
                    viewScores = true;
                }
                else
                    ViewHighScores();
            }
        }

        private void BuyMenuEntrySelected(object sender, PlayerEventArgs e)
        {
            GamerPrivileges priv = null;

            // Finds the signed-in gamer whose controller chose Buy. If none matches, priv stays
            // null and the no-privileges message is shown.
            foreach (SignedInGamer sig in SignedInGamer.SignedInGamers)
            {
                if ((int)sig.PlayerIndex == e.player)
                {
                    priv = sig.Privileges;
                }
            }

            if (priv != null && priv.AllowPurchaseContent ==  true)
                Guide.ShowMarketplace((PlayerIndex)e.player);
            else
            {
                string message = "This account does not have purchasing privileges.  Please sign in with another account.";
                MessageBoxScreen messageBox = new MessageBoxScreen(message, false);

                ScreenManager.AddScreen(messageBox);
            }
        }

        /// <summary>
        /// Shows the high scores for the first loaded song.
        /// </summary>
        private void ViewHighScores()
        {
            // Any failure here, such as an empty song list, falls back to a "no high scores"
            // message instead of crashing.
            try
            {
                ScreenManager.AddScreen(new HighScoreScreen(WorldRules.LoadedSongs[0].Name, Convert.ToSingle(WorldRules.LoadedSongs[0].Duration.TotalSeconds), 0));
            }
            catch
            {
                MessageBoxScreen messageBox = new MessageBoxScreen("No high scores found");

                ScreenManager.AddScreen(messageBox);
            }
        }

        /// <summary>
        /// Event handler for when the Credits menu entry is selected.
        /// </summary>
        void CreditsMenuEntrySelected(object sender, EventArgs e)
        {
            ScreenManager.AddScreen(new CreditsMenuScreen());
        }

        /// <summary>
        /// When the user cancels the main menu, ask if they want to exit the game.
        /// </summary>
        void ExitMenuEntrySelected(object sender, EventArgs e)
        {
            OnCancel();
        }

        protected override void OnCancel()
        {
            const string message = "Exit Aria?";

            MessageBoxScreen confirmExitMessageBox = new MessageBoxScreen(message);

            confirmExitMessageBox.Accepted += ExitMessageBoxAccepted;
            ScreenManager.AddScreen(confirmExitMessageBox);
        }


        /// <summary>
        /// Event handler for when the user selects ok on the "are you sure
        /// you want to exit" message box.
        /// </summary>
        void ExitMessageBoxAccepted(object sender, EventArgs e)
        {
            ScreenManager.Game.Exit();
        }
        #endregion
    }
}
