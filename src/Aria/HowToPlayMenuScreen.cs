/*
 * How-to-play menu with Controls, Cast and Tips entries; selecting one passes a new instance of
 * that info screen to ScreenManager.AddScreen.
 */
using System;
namespace Aria
{
    class HowToPlayMenuScreen : MenuScreen
    {
        public HowToPlayMenuScreen()
        {
            // These entries are locals, but MenuEntries keeps them referenced after the
            // constructor returns.
            MenuEntry controlsMenuEntry = new MenuEntry("Controls");
            MenuEntry castMenuEntry = new MenuEntry("Cast");
            MenuEntry tipsMenuEntry = new MenuEntry("Tips");

            controlsMenuEntry.Selected += new EventHandler<PlayerEventArgs>(ControlsMenuEntrySelected);
            castMenuEntry.Selected += new EventHandler<PlayerEventArgs>(CastMenuEntrySelected);
            tipsMenuEntry.Selected += new EventHandler<PlayerEventArgs>(TipsMenuEntrySelected);

            MenuEntries.Add(controlsMenuEntry);
            MenuEntries.Add(castMenuEntry);
            MenuEntries.Add(tipsMenuEntry);
        }

        /// <summary>
        /// Each handler creates a new screen on every selection.
        /// </summary>
        void ControlsMenuEntrySelected(object sender, EventArgs e)
        {
            ScreenManager.AddScreen(new ControlsScreen());
        }

        void CastMenuEntrySelected(object sender, EventArgs e)
        {
            ScreenManager.AddScreen(new CastScreen());
        }

        void TipsMenuEntrySelected(object sender, EventArgs e)
        {
            ScreenManager.AddScreen(new TipsScreen());
        }
    }
}
