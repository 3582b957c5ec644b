using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Aria
{
    /// <summary>
    /// A list of entries: up and down move the selection, select, left and right go to the
    /// selected entry with the index of the pad that pressed select, and cancel calls OnCancel,
    /// which leaves the screen unless a menu overrides it. The selection follows its entry when
    /// entries are added or removed at run time.
    /// </summary>
    abstract class MenuScreen : GameScreen
    {
        readonly List<MenuEntry> menuEntries = new List<MenuEntry>();
        int selectedEntry;
        MenuEntry selected;

        protected IList<MenuEntry> MenuEntries
        {
            get { return menuEntries; }
        }

        public MenuScreen()
        {
            TransitionOnTime = TimeSpan.FromSeconds(0.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
        }

        /// <summary>Finds the selected entry again after the list changed.</summary>
        void KeepSelection()
        {
            int index = selected == null ? -1 : menuEntries.IndexOf(selected);
            if (index >= 0)
                selectedEntry = index;
            selectedEntry = Math.Max(0, Math.Min(selectedEntry, menuEntries.Count - 1));
            selected = menuEntries.Count > 0 ? menuEntries[selectedEntry] : null;
        }

        public override void HandleInput(InputState input)
        {
            KeepSelection();
            if (input.MenuCancel)
            {
                OnCancel();
                return;
            }
            if (selected == null)
                return;
            if (input.MenuUp)
                selectedEntry = (selectedEntry + menuEntries.Count - 1) % menuEntries.Count;
            if (input.MenuDown)
                selectedEntry = (selectedEntry + 1) % menuEntries.Count;
            selected = menuEntries[selectedEntry];
            int player;
            if (input.IsMenuSelect(out player))
                selected.OnSelectEntry(player);
            else if (input.MenuLeft)
                selected.OnDecrementEntry();
            else if (input.MenuRight)
                selected.OnIncrementEntry();
        }

        protected virtual void OnCancel()
        {
            ExitScreen();
        }

        /// <summary>
        /// Adds a setting entry: select and right step it with +1, left with -1, as the
        /// existing settings screens do.
        /// </summary>
        protected void AddSetting(MenuEntry entry, Action<int> step)
        {
            entry.Selected += (sender, e) => step(1);
            entry.Incremented += (sender, e) => step(1);
            entry.Decremented += (sender, e) => step(-1);
            menuEntries.Add(entry);
        }

        /// <summary>A value past one end of its range wraps to the other end.</summary>
        protected static float Wrap(float value, float minimum, float maximum)
        {
            return value > maximum ? minimum : value < minimum ? maximum : value;
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
            KeepSelection();
            for (int i = 0; i < menuEntries.Count; i++)
                menuEntries[i].Update(this, IsActive && i == selectedEntry, gameTime);
        }

        /// <summary>Entries stack down from the top left and slide in from the side.</summary>
        public override void Draw(GameTime gameTime)
        {
            Vector2 position = new Vector2(160, 160);
            float offset = (float)Math.Pow(TransitionPosition, 2);
            position.X -= offset * (ScreenState == ScreenState.TransitionOn ? 256 : -512);
            ScreenManager.SpriteBatch.Begin();
            for (int i = 0; i < menuEntries.Count; i++)
            {
                menuEntries[i].Draw(this, position, IsActive && i == selectedEntry, gameTime);
                position.Y += menuEntries[i].GetHeight(this);
            }
            ScreenManager.SpriteBatch.End();
        }
    }
}
