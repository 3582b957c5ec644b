/*
 * A menu item that holds display text and raises Selected (with a player index), Decremented or
 * Incremented when the owning screen calls its On methods. Update moves a selection fade toward 1
 * or 0. Draw scales a sine pulse by that fade and takes alpha from the screen's transition.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;


namespace Aria
{
    class MenuEntry
    {
        string text;
        /// <summary>
        /// Ranges 0 to 1, where 1 is fully selected.
        /// </summary>
        float selectionFade;

        public string Text
        {
            get { return text; }
            set { text = value; }
        }

        public event EventHandler<PlayerEventArgs> Selected;

        /// <summary>
        /// With no subscribers nothing happens and no event args are built.
        /// </summary>
        protected internal virtual void OnSelectEntry(int playerIndex)
        {
            if (Selected != null)
            {
                // The args carry the index of the player who made the selection, so handlers can
                // tell players apart.
                PlayerEventArgs e = new PlayerEventArgs(playerIndex);
                Selected(this, e);
            }
        }

        public event EventHandler<EventArgs> Decremented;

        protected internal virtual void OnDecrementEntry()
        {
            if (Decremented != null)
                Decremented(this, EventArgs.Empty);
        }


        public event EventHandler<EventArgs> Incremented;

        protected internal virtual void OnIncrementEntry()
        {
            if (Incremented != null)
                Incremented(this, EventArgs.Empty);
        }

        public MenuEntry(string text)
        {
            this.text = text;
        }

        public virtual void Update(MenuScreen screen, bool isSelected,
                                   GameTime gameTime)
        {
            // When the menu selection changes, entries gradually fade between
            // their selected and deselected appearance, rather than instantly
            // popping to the new state.
            float fadeSpeed = (float)gameTime.ElapsedGameTime.TotalSeconds * 4;

            if (isSelected)
                selectionFade = Math.Min(selectionFade + fadeSpeed, 1);
            else
                selectionFade = Math.Max(selectionFade - fadeSpeed, 0);
        }

        public virtual void Draw(MenuScreen screen, Vector2 position,
                                 bool isSelected, GameTime gameTime)
        {
            // Draw the selected entry in yellow, otherwise white.
            Color color = isSelected ? Color.Yellow : Color.White;

            // Pulsate the size of the selected menu entry.
            double time = gameTime.TotalGameTime.TotalSeconds;

            // The sine is shifted into the range 0 to 2, so a fully selected entry scales between
            // 1 and 1.1, and an unselected one stays at 1.
            float pulsate = (float)Math.Sin(time * 6) + 1;

            float scale = 1 + pulsate * 0.05f * selectionFade;

            // Modify the alpha to fade text out during transitions.
            color = new Color(color.R, color.G, color.B, screen.TransitionAlpha);

            // Draw text, centered on the middle of each line.
            ScreenManager screenManager = screen.ScreenManager;
            SpriteBatch spriteBatch = screenManager.SpriteBatch;
            SpriteFont font = screenManager.Font;

            // A vertical origin of half the line spacing centres the text on position.Y rather
            // than hanging it below.
            Vector2 origin = new Vector2(0, font.LineSpacing / 2);

            spriteBatch.DrawString(font, text, position, color, 0,
                                   origin, scale, SpriteEffects.None, 0);
        }

        /// <summary>
        /// Each entry takes exactly one line of the screen font, whatever its text.
        /// </summary>
        public virtual int GetHeight(MenuScreen screen)
        {
            return screen.ScreenManager.Font.LineSpacing;
        }
    }
    public class PlayerEventArgs : EventArgs
    {
        public int player;
        public PlayerEventArgs(int player)
        {
            this.player = player;
        }
    }
}
