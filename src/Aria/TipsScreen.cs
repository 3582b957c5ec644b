/*
 * Pop-up screen that lists ten gameplay tips over a dimmed backdrop and closes on menu cancel.
 * Draw darkens the back buffer, draws a grey-bordered black panel sized from the viewport, then
 * writes one tip per line. Every alpha is scaled by TransitionAlpha, so the panel and text fade
 * along with the screen's quarter-second transitions.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Aria
{
    /// <summary>
    /// A popup tips screen, which should be drawn on top of a background screen
    /// and tells the user how to play the game.
    /// </summary>
    internal class TipsScreen : GameScreen
    {
        #region Initialization

        /// <summary>
        /// Constructor.
        /// </summary>
        public TipsScreen()
        {
            TransitionOnTime = TimeSpan.FromSeconds(0.25);
            TransitionOffTime = TimeSpan.FromSeconds(0.25);
        }

        #endregion

        #region Handle Input
        /// <summary>
        /// Responds to user input, allowing the user to close the screen.
        /// </summary>
        public override void HandleInput(InputState input)
        {
            // Only menu cancel is acted on here; all other input is ignored.
            if (input.MenuCancel)
            {
                ExitScreen();
            }
        }

        #endregion

        #region Draw

        /// <summary>
        /// Draws the tips.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            // Dims the screens behind to two thirds of the transition alpha. When TransitionAlpha
            // is 255, that is 170.
            ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 2 / 3);

            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            Vector2 viewportSize = new Vector2(viewport.Width, viewport.Height);
            // The panel starts as the middle two thirds of the viewport. At 1280x720 it sits at
            // (213,120) and is 853x480. Width is cast before dividing by 6, so that step is
            // integer division.
            Rectangle background = new Rectangle((int)viewport.Width / 6,
                                                 (int)viewport.Height / 6,
                                                 (int)(viewport.Width / 1.5),
                                                 (int)(viewport.Height / 1.5));

            // Make the background rectangle "puff" out a little bit...
            background.X -= (int)(0.1f * (float)background.Width);
            // Each edge moves out by 10% of the size while width and height grow by 20%, which
            // keeps the panel centred. At 1280x720, the panel at (213,120) sized 853x480 becomes a
            // panel at (128,72) sized 1023x576.
            background.Y -= (int)(0.1f * (float)background.Height);
            background.Width += (int)(0.2f * (float)background.Width);
            background.Height += (int)(0.2f * (float)background.Height);

            // Create a slightly larger background rectangle for the border...
            Rectangle border = new Rectangle(background.X - 1, background.Y - 1, background.Width + 2, background.Height + 2);

            // The border is drawn first so the panel covers all of it except a one-pixel rim. Grey
            // reaches alpha 192 and black reaches 232, each only when TransitionAlpha is 255.
            ScreenManager.DrawRectangle(border, new Color(128, 128, 128, (int)(192f * TransitionAlpha / 255f)));
            ScreenManager.DrawRectangle(background, new Color(0, 0, 0, (int)(232f * TransitionAlpha / 255f)));

            Color color = Color.White;

            // Text starts an eighth of the viewport in from the left and down from the top. At
            // 1280x720 that is (160,90), just inside the panel's corner at (128,72).
            Vector2 position = new Vector2(viewportSize.X / 8, viewportSize.Y * 0.125f);

            ScreenManager.SpriteBatch.Begin();
            // Tip n is drawn (n-1) times 1.3 line spacings below the first. The text is white,
            // with TransitionAlpha as its alpha, so it fades with the panel.
            ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, "1: Keep moving!  Several enemies have poor tracking, and won't keep up!", new Vector2(position.X, position.Y), new Color(color.R, color.G, color.B, TransitionAlpha));
            ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, "2: Self-destructs don't result in point deductions", new Vector2(position.X, position.Y + ScreenManager.Font.LineSpacing * 1.3f), new Color(color.R, color.G, color.B, TransitionAlpha));
            ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, "3: Deaths clear multiplier, but not bomb stock", new Vector2(position.X, position.Y + ScreenManager.Font.LineSpacing * 1.3f * 2), new Color(color.R, color.G, color.B, TransitionAlpha));
            ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, "4: Self-destructs double multiplier for all enemies on screen", new Vector2(position.X, position.Y + ScreenManager.Font.LineSpacing * 1.3f * 3), new Color(color.R, color.G, color.B, TransitionAlpha));
            ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, "5: You can't damage other players, but you can push and leech points!", new Vector2(position.X, position.Y + ScreenManager.Font.LineSpacing * 1.3f * 4), new Color(color.R, color.G, color.B, TransitionAlpha));
            ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, "6: In King of the Ring multiplier counts toward ring time", new Vector2(position.X, position.Y + ScreenManager.Font.LineSpacing * 1.3f * 5), new Color(color.R, color.G, color.B, TransitionAlpha));
            ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, "7: Power ups stack, but duration decreases for each consecutive power up", new Vector2(position.X, position.Y + ScreenManager.Font.LineSpacing * 1.3f * 6), new Color(color.R, color.G, color.B, TransitionAlpha));
            ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, "8: Set up your PC for media sharing for more available songs", new Vector2(position.X, position.Y + ScreenManager.Font.LineSpacing * 1.3f * 7), new Color(color.R, color.G, color.B, TransitionAlpha));
            ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, "9: More enemies spawn with more players available.", new Vector2(position.X, position.Y + ScreenManager.Font.LineSpacing * 1.3f * 8), new Color(color.R, color.G, color.B, TransitionAlpha));
            ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, "10: Free mode allows user to define settings, but no high scores", new Vector2(position.X, position.Y + ScreenManager.Font.LineSpacing * 1.3f * 9), new Color(color.R, color.G, color.B, TransitionAlpha));
            ScreenManager.SpriteBatch.End();
        }

        #endregion
    }
}
