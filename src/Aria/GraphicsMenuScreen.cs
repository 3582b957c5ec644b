/*
 * Options submenu for four display settings: a wall waveform amount and three on/off toggles. The
 * waveform value is changed directly in WorldRules on every step. The toggles are copied from
 * WorldRules in the constructor, flipped in static fields, and written back only when the screen
 * is cancelled. Update rebuilds every entry's text each frame from those values.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;

namespace Aria
{
    class GraphicsMenuScreen : MenuScreen
    {
        /// <summary>
        /// Texts start empty and are filled in by Update each frame.
        /// </summary>
        MenuEntry wallWaveMenuEntry = new MenuEntry(string.Empty);
        MenuEntry motionBlurMenuEntry = new MenuEntry(string.Empty);
        MenuEntry neonEffectMenuEntry = new MenuEntry(string.Empty);
        MenuEntry hudOnMenuEntry = new MenuEntry(string.Empty);

        /// <summary>
        /// Static, so shared by every instance, but each constructor overwrites them from
        /// WorldRules before use.
        /// </summary>
        static bool motionBlur = true;
        static bool neonEffect = true;
        static bool hudOn      = true;
        
        public GraphicsMenuScreen() : base()
        {
            motionBlur = WorldRules.MotionBlur;
            neonEffect = WorldRules.NeonEffect;
            hudOn = WorldRules.HUDOn;

            // Hook up menu event handlers.
            wallWaveMenuEntry.Selected += new EventHandler<PlayerEventArgs>(WallWaveMenuEntrySelected);
            wallWaveMenuEntry.Decremented += new EventHandler<EventArgs>(WallWaveMenuEntryDecremented);
            // Incremented reuses the Selected handler, so both step the value up by 5; only
            // Decremented steps down.
            wallWaveMenuEntry.Incremented += new EventHandler<EventArgs>(WallWaveMenuEntrySelected);

            motionBlurMenuEntry.Selected += new EventHandler<PlayerEventArgs>(MotionBlurMenuEntrySelected);
            // Select, decrement and increment all flip the toggle.
            motionBlurMenuEntry.Decremented += new EventHandler<EventArgs>(MotionBlurMenuEntrySelected);
            motionBlurMenuEntry.Incremented += new EventHandler<EventArgs>(MotionBlurMenuEntrySelected);
            
            neonEffectMenuEntry.Selected += new EventHandler<PlayerEventArgs>(NeonEffectMenuEntrySelected);
            neonEffectMenuEntry.Decremented += new EventHandler<EventArgs>(NeonEffectMenuEntrySelected);
            neonEffectMenuEntry.Incremented += new EventHandler<EventArgs>(NeonEffectMenuEntrySelected);

            hudOnMenuEntry.Selected += new EventHandler<PlayerEventArgs>(HUDOnMenuEntrySelected);
            hudOnMenuEntry.Decremented += new EventHandler<EventArgs>(HUDOnMenuEntrySelected);
            hudOnMenuEntry.Incremented += new EventHandler<EventArgs>(HUDOnMenuEntrySelected);

            // Add entries to the menu.
            MenuEntries.Add(wallWaveMenuEntry);
            MenuEntries.Add(motionBlurMenuEntry);
            MenuEntries.Add(neonEffectMenuEntry);
            MenuEntries.Add(hudOnMenuEntry);
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            // Rebuilt after base.Update each frame, so a change made by a handler shows on the
            // next frame; bool.ToString yields True or False.
            wallWaveMenuEntry.Text = "Wall Waveforms : " + WorldRules.WaveWalls.ToString();
            motionBlurMenuEntry.Text = "Motion Blur : " + motionBlur.ToString();
            neonEffectMenuEntry.Text = "Neon Effect : " + neonEffect.ToString();
            hudOnMenuEntry.Text = "Show HUD : " + hudOn.ToString();
        }

        #region Handle Input

        /// <summary>
        /// Steps up by 5 and wraps past 100 to 0: 100 becomes 105 and then 0; from 98 it goes to
        /// 103 and then 0.
        /// </summary>
        private void WallWaveMenuEntrySelected(object sender, EventArgs e)
        {
            WorldRules.WaveWalls += 5;

            if (WorldRules.WaveWalls > 100)
                WorldRules.WaveWalls = 0;
        }

        /// <summary>
        /// Steps down by 5 and wraps below 0 to 100: 0 becomes -5 and then 100, so both 0 and 100
        /// are reachable.
        /// </summary>
        private void WallWaveMenuEntryDecremented(object sender, EventArgs e)
        {
            WorldRules.WaveWalls -= 5;

            if (WorldRules.WaveWalls < 0)
                WorldRules.WaveWalls = 100;
        }

        private void MotionBlurMenuEntrySelected(object sender, EventArgs e)
        {
            motionBlur = !motionBlur;
        }


        private void NeonEffectMenuEntrySelected(object sender, EventArgs e)
        {
            neonEffect = !neonEffect;
        }


        private void HUDOnMenuEntrySelected(object sender, EventArgs e)
        {
            hudOn = !hudOn;
        }

        /// <summary>
        /// Overrides the base class OnCancel, which is called when the user
        /// hits the back button. We override this to exit the screen, ignoring
        /// the standard behavior of showing a "are you sure you want to quit"
        /// message box. This uses the back button just to adjust settings, 
        /// so asking about quitting would be confusing.
        /// </summary>
        protected override void OnCancel()
        {
            // Only here do the toggles reach WorldRules; until cancel, WorldRules keeps the values
            // read in the constructor.
            WorldRules.MotionBlur = motionBlur;
            WorldRules.NeonEffect = neonEffect;
            WorldRules.HUDOn = hudOn;
            ExitScreen();
        }

        #endregion
    }
}
