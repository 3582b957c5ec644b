/*
 * Builds a two-entry popup menu over a dimmed game. Resume only exits this screen. Quit pushes a
 * confirmation box, and only that box's Accepted event runs LoadingScreen.Load, which exits every
 * screen and, once they are gone, calls LoadMainMenu to add the background and main menu.
 */
using System;

namespace Aria
{
    /// <summary>
    /// Pauses the game over it. Resume leaves, and the game resumes its music once uncovered;
    /// Quit asks, then goes back to the main menu.
    /// </summary>
    class PauseMenuScreen : MenuScreen
    {
        public PauseMenuScreen()
        {
            IsPopup = true;
            MenuEntry resumeGameMenuEntry = new MenuEntry("Resume Game");
            MenuEntry quitGameMenuEntry = new MenuEntry("Quit Game");
            resumeGameMenuEntry.Selected += ResumeGameMenuEntrySelected;
            quitGameMenuEntry.Selected += QuitGameMenuEntrySelected;
            MenuEntries.Add(resumeGameMenuEntry);
            MenuEntries.Add(quitGameMenuEntry);
        }

        void ResumeGameMenuEntrySelected(object sender, EventArgs e)
        {
            ExitScreen();
        }

        void QuitGameMenuEntrySelected(object sender, EventArgs e)
        {
            MessageBoxScreen confirmQuitMessageBox = new MessageBoxScreen("Are you sure you want to quit this game?");
            confirmQuitMessageBox.Accepted += ConfirmQuitMessageBoxAccepted;
            ScreenManager.AddScreen(confirmQuitMessageBox);
        }

        void ConfirmQuitMessageBoxAccepted(object sender, EventArgs e)
        {
            // Passing false treats the return to the menu as a quick load, so no "Loading..." text
            // is drawn.
            LoadingScreen.Load(ScreenManager, LoadMainMenu, false);
        }

        void LoadMainMenu(object sender, EventArgs e)
        {
            ScreenManager.AddScreen(new BackgroundScreen());
            ScreenManager.AddScreen(new MainMenuScreen());
        }

        public override void Draw(Microsoft.Xna.Framework.GameTime gameTime)
        {
            // The dimming is drawn before the entries, so the menu text stays bright over the dark
            // layer.
            ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 2 / 3);
            base.Draw(gameTime);
        }
    }
}
