using System;
using Microsoft.Xna.Framework;

namespace Aria
{
    /// <summary>
    /// Moves between menus and the game: every screen transitions off, then the next screens
    /// are made by loadNextScreen. A slow load shows "Loading..." meanwhile.
    /// </summary>
    class LoadingScreen : GameScreen
    {
        readonly bool loadingIsSlow;
        readonly EventHandler<EventArgs> loadNextScreen;
        bool otherScreensAreGone;

        LoadingScreen(bool loadingIsSlow, EventHandler<EventArgs> loadNextScreen)
        {
            this.loadingIsSlow = loadingIsSlow;
            this.loadNextScreen = loadNextScreen;
            TransitionOnTime = TimeSpan.FromSeconds(0.5);
        }

        public static void Load(ScreenManager screenManager, EventHandler<EventArgs> loadNextScreen, bool loadingIsSlow)
        {
            foreach (GameScreen screen in screenManager.GetScreens())
                screen.ExitScreen();
            screenManager.AddScreen(new LoadingScreen(loadingIsSlow, loadNextScreen));
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
            if (otherScreensAreGone)
            {
                ScreenManager.RemoveScreen(this);
                loadNextScreen(this, EventArgs.Empty);
            }
        }

        /// <summary>The next screens are made only after a frame in which this one was drawn alone.</summary>
        public override void Draw(GameTime gameTime)
        {
            if (ScreenState == ScreenState.Active && ScreenManager.GetScreens().Length == 1)
                otherScreensAreGone = true;
            if (loadingIsSlow)
            {
                const string message = "Loading...";
                Vector2 size = ScreenManager.Font.MeasureString(message);
                ScreenManager.SpriteBatch.Begin();
                ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, message,
                    new Vector2(ScreenManager.GraphicsDevice.Viewport.Width, ScreenManager.GraphicsDevice.Viewport.Height) / 2 - size / 2,
                    new Color(255, 255, 255, TransitionAlpha));
                ScreenManager.SpriteBatch.End();
            }
        }
    }
}
