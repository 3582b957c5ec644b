/*
 * Builds a menu of six entries, one per enemy kind. Each entry holds a factory, and selecting the
 * entry pushes a newly made settings screen onto the screen manager above this menu.
 */
using System;

namespace Aria
{
    /// <summary>Opens the settings screen of each enemy kind.</summary>
    class EnemySettingsMenuScreen : MenuScreen
    {
        public EnemySettingsMenuScreen()
        {
            Add("Baron Settings", () => new BaronSettingsMenuScreen());
            Add("Dart Settings", () => new DartSettingsMenuScreen());
            Add("Mellow Settings", () => new MellowSettingsMenuScreen());
            Add("Seeker Settings", () => new SeekerSettingsMenuScreen());
            Add("Spaz Settings", () => new SpazSettingsMenuScreen());
            Add("Wrecker Settings", () => new WreckerSettingsMenuScreen());
        }

        /// <summary>
        /// The factory runs on every selection, so each visit gets a new screen instead of reusing
        /// an earlier one.
        /// </summary>
        void Add(string text, Func<GameScreen> screen)
        {
            MenuEntry entry = new MenuEntry(text);
            entry.Selected += (sender, e) => ScreenManager.AddScreen(screen());
            MenuEntries.Add(entry);
        }
    }
}
