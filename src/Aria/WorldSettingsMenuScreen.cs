/*
 * Builds a menu of world settings. AddSetting ties each entry to a lambda that steps one
 * WorldRules value and keeps it within its range. Every update refreshes each entry's text from
 * WorldRules, so the labels show the current values.
 */
using System;
using Microsoft.Xna.Framework;

namespace Aria
{
    /// <summary>
    /// Edits the world rules that no other screen edits: the enemy limit, the arena's shape and
    /// size, and the King of the ring ring size. Every value wraps at the ends of its range.
    /// </summary>
    class WorldSettingsMenuScreen : MenuScreen
    {
        /// <summary>
        /// The text starts empty and is filled by the first Update.
        /// </summary>
        MenuEntry maxEnemiesMenuEntry = new MenuEntry(String.Empty);
        MenuEntry arenaShapeMenuEntry = new MenuEntry(String.Empty);
        MenuEntry arenaWidthMenuEntry = new MenuEntry(String.Empty);
        MenuEntry arenaHeightMenuEntry = new MenuEntry(String.Empty);
        MenuEntry arenaRadiusMenuEntry = new MenuEntry(String.Empty);
        MenuEntry ringSizeMenuEntry = new MenuEntry(String.Empty);

        public WorldSettingsMenuScreen()
        {
            // Steps are scaled by the lambda's argument: 10 enemies, 100 units of width or height,
            // 50 of radius, and 10 of ring size.
            AddSetting(maxEnemiesMenuEntry, d => WorldRules.MaxEnemies = (int)Wrap(WorldRules.MaxEnemies + 10 * d, 10, 500));
            // This one ignores the argument: 1 minus the value swaps 0 and 1, which the label
            // shows as Square and Round.
            AddSetting(arenaShapeMenuEntry, d => WorldRules.ArenaShape = 1 - WorldRules.ArenaShape);
            AddSetting(arenaWidthMenuEntry, d => WorldRules.ArenaWidth = Wrap(WorldRules.ArenaWidth + 100 * d, 600, 3000));
            AddSetting(arenaHeightMenuEntry, d => WorldRules.ArenaHeight = Wrap(WorldRules.ArenaHeight + 100 * d, 400, 2000));
            AddSetting(arenaRadiusMenuEntry, d => WorldRules.ArenaRadius = Wrap(WorldRules.ArenaRadius + 50 * d, 300, 1500));
            AddSetting(ringSizeMenuEntry, d => WorldRules.RingSize = Wrap(WorldRules.RingSize + 10 * d, 40, 400));
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            // Labels are rebuilt here rather than in the lambdas, so a value changed anywhere
            // shows up on the next update.
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
            maxEnemiesMenuEntry.Text = "Maximum enemies : " + WorldRules.MaxEnemies.ToString();
            arenaShapeMenuEntry.Text = "Arena shape : " + (WorldRules.ArenaShape == 0 ? "Square" : "Round");
            arenaWidthMenuEntry.Text = "Arena width : " + WorldRules.ArenaWidth.ToString();
            arenaHeightMenuEntry.Text = "Arena height : " + WorldRules.ArenaHeight.ToString();
            arenaRadiusMenuEntry.Text = "Arena radius : " + WorldRules.ArenaRadius.ToString();
            ringSizeMenuEntry.Text = "Ring size : " + WorldRules.RingSize.ToString();
        }
    }
}
