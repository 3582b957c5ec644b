/*
 * Shows a controls help screen: a controller picture and a column of twelve binding labels, drawn
 * over a dimmed panel with a gray border and faded in and out with the screen's transition.
 * LoadContent must run before Draw, because Draw uses the texture's width to place both the
 * picture and the text. The only input it handles is menu cancel, which starts the screen's exit.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Aria {
    class ControlsScreen : GameScreen {
        /// <summary>
        /// Assigned in LoadContent; Draw dereferences it, so a Draw before loading throws a
        /// NullReferenceException.
        /// </summary>
        Texture2D controllerTexture;

        public ControlsScreen() {
            // Fading on and fading off each take a quarter second.
            TransitionOnTime = TimeSpan.FromSeconds(0.25);
            TransitionOffTime = TimeSpan.FromSeconds(0.25);
        }

        public override void LoadContent() {
            controllerTexture = ScreenManager.Game.Content.Load<Texture2D>("Textures/con_top_persp_Aria");

            base.LoadContent();
        }

        public override void HandleInput(InputState input) {
            // Cancel is the only way out of this screen, and it ignores every other input.
            if (input.MenuCancel) {
                ExitScreen();
            }
        }

        public override void Draw(GameTime gameTime) {
            // Dims the screens underneath to two-thirds of the transition alpha, so at full alpha
            // 255 the fade amount is 170 and the screens behind stay faintly visible.
            ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 2 / 3);

            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            Vector2 viewportSize = new Vector2(viewport.Width, viewport.Height);
            // Starts from the centered two-thirds of the viewport. On 1280x720 this gives X 213, Y
            // 120, width 853 and height 480.
            Rectangle titleSafeArea = new Rectangle(viewport.Width / 6, viewport.Height / 6, (int)(viewport.Width / 1.5), (int)(viewport.Height / 1.5));
            // Grows the panel by 10% of its size on each side, using the width and height from
            // before the growth. The 1280x720 example becomes X 128, Y 72, width 1023 and height
            // 576.
            titleSafeArea.X -= (int)(0.1f * titleSafeArea.Width);
            titleSafeArea.Y -= (int)(0.1f * titleSafeArea.Height);
            titleSafeArea.Width += (int)(0.2f * titleSafeArea.Width);
            titleSafeArea.Height += (int)(0.2f * titleSafeArea.Height);
            // It is one pixel larger on every side and is drawn first, so the black panel drawn
            // over it leaves only a 1-pixel gray border.
            Rectangle titleSafeOutline = new Rectangle(titleSafeArea.X - 1, titleSafeArea.Y - 1, titleSafeArea.Width + 2, titleSafeArea.Height + 2);

            // The base opacity is scaled by TransitionAlpha/255, giving 192 at full alpha and 96
            // at 128.
            ScreenManager.DrawRectangle(titleSafeOutline, new Color(128, 128, 128, (int)(192f * TransitionAlpha / 255f)));
            ScreenManager.DrawRectangle(titleSafeArea, new Color(0, 0, 0, (int)(232f * TransitionAlpha / 255f)));

            // X is the free horizontal space divided by 5.5. For a 1280-wide viewport and a
            // 500-pixel texture that is 780 / 5.5, about 141.8.
            Vector2 controllerPosition = new Vector2((viewportSize.X - controllerTexture.Width) / 5.5f, (viewportSize.Y) * 0.18f);
            // Raises the picture by TransitionPosition squared times its Y. At 0 it does not move,
            // at 0.5 it rises by a quarter of its Y, and at 1 it reaches the top edge.
            controllerPosition.Y -= (float)Math.Pow(TransitionPosition, 2) * controllerPosition.Y;

            Color titleColor = Color.White;
            Color textColor = Color.White;

            // The text shares the picture's starting Y but does not slide, and its X divides the
            // same free space by 1.15. In the example that puts it near 678.
            Vector2 textPosition = new Vector2(((viewportSize.X) - controllerTexture.Width) / 1.15f, (viewportSize.Y) * 0.18f);

            ScreenManager.SpriteBatch.Begin();

            ScreenManager.SpriteBatch.Draw(controllerTexture, controllerPosition, new Color(titleColor.R, titleColor.G, titleColor.B, TransitionAlpha));
            // Each label sits LineSpacing times 1.3 below the one before it, so a new binding
            // after the last line needs multiplier 12.
            ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, "Left stick: Movement", new Vector2(textPosition.X, textPosition.Y), new Color(textColor.R, textColor.G, textColor.B, TransitionAlpha));
            ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, "Right stick: Fire direction", new Vector2(textPosition.X, textPosition.Y + ScreenManager.Font.LineSpacing * 1.3f), new Color(textColor.R, textColor.G, textColor.B, TransitionAlpha));
            ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, "D-Up: Shuffle", new Vector2(textPosition.X, textPosition.Y + ScreenManager.Font.LineSpacing * 1.3f * 2), new Color(textColor.R, textColor.G, textColor.B, TransitionAlpha));
            ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, "D-Down: Loop", new Vector2(textPosition.X, textPosition.Y + ScreenManager.Font.LineSpacing * 1.3f * 3), new Color(textColor.R, textColor.G, textColor.B, TransitionAlpha));
            ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, "D-Right: Next Song", new Vector2(textPosition.X, textPosition.Y + ScreenManager.Font.LineSpacing * 1.3f * 4), new Color(textColor.R, textColor.G, textColor.B, TransitionAlpha));
            ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, "D-Left: Previous Song", new Vector2(textPosition.X, textPosition.Y + ScreenManager.Font.LineSpacing * 1.3f * 5), new Color(textColor.R, textColor.G, textColor.B, TransitionAlpha));
            ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, "Right Bumper: Move bomb stock to multiplier", new Vector2(textPosition.X, textPosition.Y + ScreenManager.Font.LineSpacing * 1.3f * 6), new Color(textColor.R, textColor.G, textColor.B, TransitionAlpha));
            ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, "Left Bumper: Move multiplier to bomb stock", new Vector2(textPosition.X, textPosition.Y + ScreenManager.Font.LineSpacing * 1.3f * 7), new Color(textColor.R, textColor.G, textColor.B, TransitionAlpha));
            ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, "Left Trigger: Self-destruct", new Vector2(textPosition.X, textPosition.Y + ScreenManager.Font.LineSpacing * 1.3f * 8), new Color(textColor.R, textColor.G, textColor.B, TransitionAlpha));
            ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, "Right Trigger: Use bomb", new Vector2(textPosition.X, textPosition.Y + ScreenManager.Font.LineSpacing * 1.3f * 9), new Color(textColor.R, textColor.G, textColor.B, TransitionAlpha));
            ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, "Hold A: Join game", new Vector2(textPosition.X, textPosition.Y + ScreenManager.Font.LineSpacing * 1.3f * 10), new Color(textColor.R, textColor.G, textColor.B, TransitionAlpha));
            ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, "Hold B: Leave game", new Vector2(textPosition.X, textPosition.Y + ScreenManager.Font.LineSpacing * 1.3f * 11), new Color(textColor.R, textColor.G, textColor.B, TransitionAlpha));

            ScreenManager.SpriteBatch.End();
        }
    }
}
