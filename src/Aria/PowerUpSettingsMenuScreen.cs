/*
 * Binds eight menu entries to static WorldRules values. AddSetting wires each entry's step
 * callback, which adds a signed amount and wraps the result into range. Update rewrites every
 * label from the current rules each frame. The entries start with empty text and get their first
 * labels on the first Update.
 */
using System;
using Microsoft.Xna.Framework;

namespace Aria
{
    /// <summary>
    /// Edits the power-up rules: the delay between power-ups, how long a boost lasts and how
    /// much shorter each further one is, whether boosts stack, and the strength of each kind.
    /// Every value wraps at the ends of its range.
    /// </summary>
    class PowerUpSettingsMenuScreen : MenuScreen
    {
        MenuEntry minTimerMenuEntry = new MenuEntry(String.Empty);
        MenuEntry activeTimeMenuEntry = new MenuEntry(String.Empty);
        MenuEntry activeDecrementMenuEntry = new MenuEntry(String.Empty);
        MenuEntry stackableMenuEntry = new MenuEntry(String.Empty);
        MenuEntry attackMenuEntry = new MenuEntry(String.Empty);
        MenuEntry shieldMenuEntry = new MenuEntry(String.Empty);
        MenuEntry regenMenuEntry = new MenuEntry(String.Empty);
        MenuEntry multiplierMenuEntry = new MenuEntry(String.Empty);

        public PowerUpSettingsMenuScreen()
        {
            // Wrap swaps any value past one end for the opposite end, so stepping up from 60 gives
            // 1 and stepping down from 1 gives 60.
            AddSetting(minTimerMenuEntry, d => WorldRules.MinPowerUpTimer = Wrap(WorldRules.MinPowerUpTimer + d, 1, 60));
            AddSetting(activeTimeMenuEntry, d => WorldRules.PowerUpActiveTime = Wrap(WorldRules.PowerUpActiveTime + d, 1, 60));
            // Steps are 0.5 within 0 to 10, so stepping down from 0 gives 10.
            AddSetting(activeDecrementMenuEntry, d => WorldRules.PowerUpActiveDecrement = Wrap(WorldRules.PowerUpActiveDecrement + 0.5f * d, 0, 10));
            // Every direction toggles the value, so the step amount is ignored.
            AddSetting(stackableMenuEntry, d => WorldRules.PowerUpStackable = !WorldRules.PowerUpStackable);
            // Quarter steps: 4 + 0.25 wraps to 1 for attack and regen, but to 0 for shield, whose
            // range starts at 0.
            AddSetting(attackMenuEntry, d => WorldRules.PowerUpAttack = Wrap(WorldRules.PowerUpAttack + 0.25f * d, 1, 4));
            AddSetting(shieldMenuEntry, d => WorldRules.PowerUpShield = Wrap(WorldRules.PowerUpShield + 0.25f * d, 0, 4));
            AddSetting(regenMenuEntry, d => WorldRules.PowerUpRegen = Wrap(WorldRules.PowerUpRegen + 0.25f * d, 1, 4));
            // The int is widened to float for Wrap and cast back; whole steps keep it whole, so
            // stepping up from 10 gives 1.
            AddSetting(multiplierMenuEntry, d => WorldRules.PowerUpMultiplier = (int)Wrap(WorldRules.PowerUpMultiplier + d, 1, 10));
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
            // Labels are rebuilt every frame instead of inside the step callbacks, so any change
            // to WorldRules shows up too.
            minTimerMenuEntry.Text = "Time between power ups : " + WorldRules.MinPowerUpTimer.ToString();
            activeTimeMenuEntry.Text = "Active time : " + WorldRules.PowerUpActiveTime.ToString();
            activeDecrementMenuEntry.Text = "Active time decrement : " + WorldRules.PowerUpActiveDecrement.ToString();
            stackableMenuEntry.Text = "Stackable : " + WorldRules.PowerUpStackable.ToString();
            attackMenuEntry.Text = "Attack : " + WorldRules.PowerUpAttack.ToString();
            shieldMenuEntry.Text = "Shield max : " + WorldRules.PowerUpShield.ToString();
            regenMenuEntry.Text = "Regen rate : " + WorldRules.PowerUpRegen.ToString();
            multiplierMenuEntry.Text = "Multiplier : " + WorldRules.PowerUpMultiplier.ToString();
        }
    }
}
