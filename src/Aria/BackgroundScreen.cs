/*
 * Draws the title texture stretched over the whole viewport, tinted by the transition alpha so
 * that it fades in and out.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Aria
{
    /// <summary>The title picture behind the menus; it stays when other screens cover it.</summary>
    class BackgroundScreen : GameScreen
    {
        Texture2D backgroundTexture;

        public BackgroundScreen()
        {
            // Both fades take half a second.
            TransitionOnTime = TimeSpan.FromSeconds(0.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
        }

        public override void LoadContent()
        {
            backgroundTexture = ScreenManager.Game.Content.Load<Texture2D>("Textures/title");
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            // Passing false for the covered flag means the base never starts the closing fade when
            // a menu covers this screen.
            base.Update(gameTime, otherScreenHasFocus, false);
        }

        public override void Draw(GameTime gameTime)
        {
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            ScreenManager.SpriteBatch.Begin();
            // The alpha is used for all three colour channels, so during a transition the picture
            // shades toward black.
            ScreenManager.SpriteBatch.Draw(backgroundTexture, new Rectangle(0, 0, viewport.Width, viewport.Height), new Color(TransitionAlpha, TransitionAlpha, TransitionAlpha));
            ScreenManager.SpriteBatch.End();
        }
    }
}
