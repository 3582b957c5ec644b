/*
 * Shows a centred message in a dark box over dimmed screens. The first select or cancel press
 * raises Accepted or Cancelled, and then the box starts its own exit. Its 0.2 s transitions drive
 * both the dimming and the box alpha.
 */
using System;
using Microsoft.Xna.Framework;

namespace Aria
{
    /// <summary>
    /// A popup message over the screens below it. Select raises Accepted, cancel raises
    /// Cancelled; both close it.
    /// </summary>
    class MessageBoxScreen : GameScreen
    {
        readonly string message;

        public event EventHandler<EventArgs> Accepted;
        public event EventHandler<EventArgs> Cancelled;

        public MessageBoxScreen(string message)
            : this(message, true)
        {
        }

        public MessageBoxScreen(string message, bool includeUsageText)
        {
            // The hint lines are appended before measuring, so the drawn box grows to fit them.
            this.message = includeUsageText ? message + "\nA button = ok\nB button = cancel" : message;
            IsPopup = true;
            TransitionOnTime = TimeSpan.FromSeconds(0.2);
            TransitionOffTime = TimeSpan.FromSeconds(0.2);
        }

        public override void HandleInput(InputState input)
        {
            if (input.MenuSelect)
            {
                // The event fires before ExitScreen, so a handler can push new screens while this
                // box is still on the stack.
                if (Accepted != null)
                    Accepted(this, EventArgs.Empty);
                ExitScreen();
            }
            else if (input.MenuCancel)
            {
                if (Cancelled != null)
                    Cancelled(this, EventArgs.Empty);
                ExitScreen();
            }
        }

        public override void Draw(GameTime gameTime)
        {
            // Dims to at most two thirds black: 255 * 2 / 3 = 170 when fully on.
            ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 2 / 3);
            Vector2 size = ScreenManager.Font.MeasureString(message);
            Vector2 position = (new Vector2(ScreenManager.GraphicsDevice.Viewport.Width, ScreenManager.GraphicsDevice.Viewport.Height) - size) / 2;
            // Pads the text by 32 pixels on each side and 16 above and below; the box alpha peaks
            // at 255 * 3 / 4 = 191.
            ScreenManager.DrawRectangle(new Rectangle((int)position.X - 32, (int)position.Y - 16, (int)size.X + 64, (int)size.Y + 32), new Color(0, 0, 64, TransitionAlpha * 3 / 4));
            ScreenManager.SpriteBatch.Begin();
            ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, message, position, new Color(255, 255, 255, TransitionAlpha));
            ScreenManager.SpriteBatch.End();
        }
    }
}
