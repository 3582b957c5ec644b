/*
 * Provides a menu screen that edits the Mellow-prefixed settings held on WorldRules. The
 * constructor wires each entry's Selected, Incremented and Decremented events to handlers and adds
 * the entries to MenuEntries. Each Update then rewrites every label from the current WorldRules
 * value. Numeric handlers step a setting by a fixed amount and wrap it to the other end of its
 * range once it passes a bound, while boolean handlers flip their flag. The screen keeps no copy
 * of any value, so WorldRules is the only state that the handlers and labels share.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Aria
{
    class MellowSettingsMenuScreen : MenuScreen
    {
        /// <summary>
        /// Every entry starts with empty text, and Update supplies all labels, so no readable text
        /// exists before the first Update call.
        /// </summary>
        private MenuEntry spawnMenuEntry = new MenuEntry(string.Empty);
        private MenuEntry maximumVelocityMenuEntry = new MenuEntry(string.Empty);
        private MenuEntry accelMenuEntry = new MenuEntry(string.Empty);
        private MenuEntry dragMenuEntry = new MenuEntry(string.Empty);
        private MenuEntry radiusMenuEntry = new MenuEntry(string.Empty);
        private MenuEntry massMenuEntry = new MenuEntry(string.Empty);
        private MenuEntry lifeMenuEntry = new MenuEntry(string.Empty);
        private MenuEntry collisionsMenuEntry = new MenuEntry(string.Empty);
        private MenuEntry synchronizedMenuEntry = new MenuEntry(string.Empty);
        private MenuEntry damageMenuEntry = new MenuEntry(string.Empty);
        private MenuEntry pointValueMenuEntry = new MenuEntry(string.Empty);
        private MenuEntry fadeInMenuEntry = new MenuEntry(string.Empty);
        private MenuEntry dieOnTouchMenuEntry = new MenuEntry(string.Empty);

        public MellowSettingsMenuScreen()
        {
            // Incremented is wired to the same handler as Selected, so both step the spawn
            // coefficient up, and only Decremented steps it down; the other numeric entries below
            // follow this pattern.
            spawnMenuEntry.Selected += SpawnMenuEntrySelected;
            spawnMenuEntry.Decremented += SpawnMenuEntryDecremented;
            spawnMenuEntry.Incremented += SpawnMenuEntrySelected;
            maximumVelocityMenuEntry.Selected += MaximumVelocityMenuEntrySelected;
            maximumVelocityMenuEntry.Decremented += MaximumVelocityMenuEntryDecremented;
            maximumVelocityMenuEntry.Incremented += MaximumVelocityMenuEntrySelected;
            accelMenuEntry.Selected += AccelMenuEntrySelected;
            accelMenuEntry.Decremented += AccelMenuEntryDecremented;
            accelMenuEntry.Incremented += AccelMenuEntrySelected;
            dragMenuEntry.Selected += DragMenuEntrySelected;
            dragMenuEntry.Decremented += DragMenuEntryDecremented;
            dragMenuEntry.Incremented += DragMenuEntrySelected;
            radiusMenuEntry.Selected += RadiusMenuEntrySelected;
            radiusMenuEntry.Decremented += RadiusMenuEntryDecremented;
            radiusMenuEntry.Incremented += RadiusMenuEntrySelected;
            massMenuEntry.Selected += MassMenuEntrySelected;
            massMenuEntry.Decremented += MassMenuEntryDecremented;
            massMenuEntry.Incremented += MassMenuEntrySelected;
            lifeMenuEntry.Selected += LifeMenuEntrySelected;
            lifeMenuEntry.Decremented += LifeMenuEntryDecremented;
            lifeMenuEntry.Incremented += LifeMenuEntrySelected;
            // For the boolean entries, all three events share one toggle handler, so any of them
            // flips the flag.
            collisionsMenuEntry.Selected += CollisionsMenuEntrySelected;
            collisionsMenuEntry.Decremented += CollisionsMenuEntrySelected;
            collisionsMenuEntry.Incremented += CollisionsMenuEntrySelected;
            synchronizedMenuEntry.Selected += SynchronizedMenuEntrySelected;
            synchronizedMenuEntry.Decremented += SynchronizedMenuEntrySelected;
            synchronizedMenuEntry.Incremented += SynchronizedMenuEntrySelected;
            damageMenuEntry.Selected += DamageMenuEntrySelected;
            damageMenuEntry.Decremented += DamageMenuEntryDecremented;
            damageMenuEntry.Incremented += DamageMenuEntrySelected;
            pointValueMenuEntry.Selected += PointValueMenuEntrySelected;
            pointValueMenuEntry.Decremented += PointValueMenuEntryDecremented;
            pointValueMenuEntry.Incremented += PointValueMenuEntrySelected;
            fadeInMenuEntry.Selected += FadeInMenuEntrySelected;
            fadeInMenuEntry.Decremented += FadeInMenuEntryDecremented;
            fadeInMenuEntry.Incremented += FadeInMenuEntrySelected;
            dieOnTouchMenuEntry.Selected += DieOnTouchMenuEntrySelected;
            dieOnTouchMenuEntry.Decremented += DieOnTouchMenuEntrySelected;
            dieOnTouchMenuEntry.Incremented += DieOnTouchMenuEntrySelected;

            // These calls fix the entries' display and navigation order. Collisions and
            // Synchronized sit between life and damage.
            MenuEntries.Add(spawnMenuEntry);
            MenuEntries.Add(maximumVelocityMenuEntry);
            MenuEntries.Add(accelMenuEntry);
            MenuEntries.Add(dragMenuEntry);
            MenuEntries.Add(radiusMenuEntry);
            MenuEntries.Add(massMenuEntry);
            MenuEntries.Add(lifeMenuEntry);
            MenuEntries.Add(collisionsMenuEntry);
            MenuEntries.Add(synchronizedMenuEntry);
            MenuEntries.Add(damageMenuEntry);
            MenuEntries.Add(pointValueMenuEntry);
            MenuEntries.Add(fadeInMenuEntry);
            MenuEntries.Add(dieOnTouchMenuEntry);
        }

        /// <summary>
        /// The labels are rebuilt on every Update, after the base update, so a change made by a
        /// handler appears in the text on the next Update; booleans print through bool.ToString as
        /// True or False.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            spawnMenuEntry.Text = "Spawn coefficient : " + WorldRules.MellowSpawn.ToString();
            maximumVelocityMenuEntry.Text = "Maximum velocity : " + WorldRules.MellowMaximumVelocity.ToString();
            accelMenuEntry.Text = "Acceleration : " + WorldRules.MellowAcceleration.ToString();
            dragMenuEntry.Text = "Drag : " + WorldRules.MellowDrag.ToString();
            radiusMenuEntry.Text = "Radius : " + WorldRules.MellowRadius.ToString();
            massMenuEntry.Text = "Mass : " + WorldRules.MellowMass.ToString();
            lifeMenuEntry.Text = "Life : " + WorldRules.MellowLife.ToString();
            collisionsMenuEntry.Text = "Collisions : " + WorldRules.MellowCollisions.ToString();
            synchronizedMenuEntry.Text = "Synchronized : " + WorldRules.MellowSynchronized.ToString();
            damageMenuEntry.Text = "Damage : " + WorldRules.MellowDamage.ToString();
            pointValueMenuEntry.Text = "Point value : " + WorldRules.MellowPointValue.ToString();
            fadeInMenuEntry.Text = "Fade in time : " + WorldRules.MellowFadeIn.ToString();
            dieOnTouchMenuEntry.Text = "Die on touch : " + WorldRules.MellowDieOnTouch.ToString();
        }

        /// <summary>
        /// Adds 0.1 and wraps to 0.0 once the result exceeds 5.0. The bound is checked after the
        /// add, so the value leaves the range for a moment before it is reset. A value already
        /// below 0 is not clamped here; it is only raised by 0.1.
        /// </summary>
        private void SpawnMenuEntrySelected(object sender, EventArgs e)
        {
            WorldRules.MellowSpawn += 0.1f;
            if (WorldRules.MellowSpawn > 5.0f)
                WorldRules.MellowSpawn = 0.0f;
        }

        /// <summary>
        /// Mirrors the increment: it subtracts 0.1 and wraps to 5.0 once the result drops below
        /// 0.0, so one step down from 0.0 lands on 5.0.
        /// </summary>
        private void SpawnMenuEntryDecremented(object sender, EventArgs e)
        {
            WorldRules.MellowSpawn -= 0.1f;
            if (WorldRules.MellowSpawn < 0.0f)
                WorldRules.MellowSpawn = 5.0f;
        }
        /// <summary>
        /// Steps by 40 within 128 to 1024, but the span of 896 is not a multiple of 40. Upward
        /// steps from 128 reach 1008, then 1048 wraps to 128, so this path never lands on 1024.
        /// </summary>
        private void MaximumVelocityMenuEntrySelected(object sender, EventArgs e)
        {
            WorldRules.MellowMaximumVelocity += 40.0f;
            if (WorldRules.MellowMaximumVelocity > 1024)
                WorldRules.MellowMaximumVelocity = 128;
        }

        /// <summary>
        /// From the wrap value 1024, downward steps run 984, 944 and so on to 144, then 104 wraps
        /// back to 1024, so the up and down cycles visit different values.
        /// </summary>
        private void MaximumVelocityMenuEntryDecremented(object sender, EventArgs e)
        {
            WorldRules.MellowMaximumVelocity -= 40.0f;
            if (WorldRules.MellowMaximumVelocity < 128)
                WorldRules.MellowMaximumVelocity = 1024;
        }
        /// <summary>
        /// The range 512 to 65536 in steps of 512 is exact, since 65536 is 128 steps of 512, so one
        /// step past 65536 wraps to 512.
        /// </summary>
        private void AccelMenuEntrySelected(object sender, EventArgs e)
        {
            WorldRules.MellowAcceleration += 512.0f;
            if (WorldRules.MellowAcceleration > 65536)
                WorldRules.MellowAcceleration = 512;
        }

        /// <summary>
        /// From 512 a decrement gives 0, which is below 512 and wraps to 65536.
        /// </summary>
        private void AccelMenuEntryDecremented(object sender, EventArgs e)
        {
            WorldRules.MellowAcceleration -= 512.0f;
            if (WorldRules.MellowAcceleration < 512)
                WorldRules.MellowAcceleration = 65536;
        }

        /// <summary>
        /// Steps of 0.2 between 1 and 10; once the result passes 10, it wraps to 1.
        /// </summary>
        private void DragMenuEntrySelected(object sender, EventArgs e)
        {
            WorldRules.MellowDrag += 0.2f;
            if (WorldRules.MellowDrag > 10f)
                WorldRules.MellowDrag = 1f;
        }

        /// <summary>
        /// Stepping down from 1 gives 0.8, which is below 1 and wraps to 10.
        /// </summary>
        private void DragMenuEntryDecremented(object sender, EventArgs e)
        {
            WorldRules.MellowDrag -= 0.2f;
            if (WorldRules.MellowDrag < 1f)
                WorldRules.MellowDrag = 10f;
        }

        /// <summary>
        /// Radius cycles 12, 14 and so on to 48 exactly; 48 plus 2 gives 50, which wraps to 12.
        /// </summary>
        private void RadiusMenuEntrySelected(object sender, EventArgs e)
        {
            WorldRules.MellowRadius += 2.0f;
            if (WorldRules.MellowRadius > 48)
                WorldRules.MellowRadius = 12;
        }

        /// <summary>
        /// From 12, a decrement gives 10, which wraps to 48.
        /// </summary>
        private void RadiusMenuEntryDecremented(object sender, EventArgs e)
        {
            WorldRules.MellowRadius -= 2.0f;
            if (WorldRules.MellowRadius < 12)
                WorldRules.MellowRadius = 48;
        }

        /// <summary>
        /// Mass cycles 4 to 128 in steps of 4; 128 plus 4 gives 132, which wraps to 4.
        /// </summary>
        private void MassMenuEntrySelected(object sender, EventArgs e)
        {
            WorldRules.MellowMass += 4;
            if (WorldRules.MellowMass > 128)
                WorldRules.MellowMass = 4;
        }

        /// <summary>
        /// After this handler the mass is never below 4, because any result under 4 is replaced
        /// with 128; for example, 4 gives 0, which becomes 128.
        /// </summary>
        private void MassMenuEntryDecremented(object sender, EventArgs e)
        {
            WorldRules.MellowMass -= 4;
            if (WorldRules.MellowMass < 4)
                WorldRules.MellowMass = 128;
        }

        /// <summary>
        /// Life walks 1 to 100 by 1; 101 wraps to 1.
        /// </summary>
        private void LifeMenuEntrySelected(object sender, EventArgs e)
        {
            WorldRules.MellowLife += 1;
            if (WorldRules.MellowLife > 100)
                WorldRules.MellowLife = 1;
        }

        /// <summary>
        /// After this handler the life is always at least 1: a result of 0 or less becomes 100.
        /// </summary>
        private void LifeMenuEntryDecremented(object sender, EventArgs e)
        {
            WorldRules.MellowLife -= 1;
            if (WorldRules.MellowLife < 1)
                WorldRules.MellowLife = 100;
        }
        /// <summary>
        /// Negates the flag. All three events of the collisions entry arrive here, so incrementing
        /// and decrementing both toggle.
        /// </summary>
        private void CollisionsMenuEntrySelected(object sender, EventArgs e)
        {
            WorldRules.MellowCollisions = !WorldRules.MellowCollisions;
        }
        /// <summary>
        /// Uses the same toggle pattern for the synchronized flag; the wrecker screen has no entry
        /// like this.
        /// </summary>
        private void SynchronizedMenuEntrySelected(object sender, EventArgs e)
        {
            WorldRules.MellowSynchronized = !WorldRules.MellowSynchronized;
        }
        /// <summary>
        /// Damage runs from 10 rather than 1 up to 100, and 101 wraps to 10. A value already below
        /// 10 is only raised by one, not snapped to 10.
        /// </summary>
        private void DamageMenuEntrySelected(object sender, EventArgs e)
        {
            WorldRules.MellowDamage += 1;
            if (WorldRules.MellowDamage > 100)
                WorldRules.MellowDamage = 10;
        }

        /// <summary>
        /// From 10 a decrement gives 9, which wraps to 100.
        /// </summary>
        private void DamageMenuEntryDecremented(object sender, EventArgs e)
        {
            WorldRules.MellowDamage -= 1;
            if (WorldRules.MellowDamage < 10)
                WorldRules.MellowDamage = 100;
        }
        /// <summary>
        /// Point value cycles 1 to 50; 51 wraps to 1.
        /// </summary>
        private void PointValueMenuEntrySelected(object sender, EventArgs e)
        {
            WorldRules.MellowPointValue += 1;
            if (WorldRules.MellowPointValue > 50)
                WorldRules.MellowPointValue = 1;
        }

        /// <summary>
        /// From 1 a decrement gives 0, which wraps to 50.
        /// </summary>
        private void PointValueMenuEntryDecremented(object sender, EventArgs e)
        {
            WorldRules.MellowPointValue -= 1;
            if (WorldRules.MellowPointValue < 1)
                WorldRules.MellowPointValue = 50;
        }

        /// <summary>
        /// The lower bound of the fade-in time is 0.2, not 0; once the result exceeds 2.0, it wraps
        /// to 0.2.
        /// </summary>
        private void FadeInMenuEntrySelected(object sender, EventArgs e)
        {
            WorldRules.MellowFadeIn += 0.1f;
            if (WorldRules.MellowFadeIn > 2.0f)
                WorldRules.MellowFadeIn = 0.2f;
        }

        /// <summary>
        /// A result below 0.2 wraps to 2.0, so one step down from 0.2 gives 2.0.
        /// </summary>
        private void FadeInMenuEntryDecremented(object sender, EventArgs e)
        {
            WorldRules.MellowFadeIn -= 0.1f;
            if (WorldRules.MellowFadeIn < 0.2f)
                WorldRules.MellowFadeIn = 2.0f;
        }

        /// <summary>
        /// Negates the flag; the entry's Selected, Incremented and Decremented events all land
        /// here.
        /// </summary>
        private void DieOnTouchMenuEntrySelected(object sender, EventArgs e)
        {
            WorldRules.MellowDieOnTouch = !WorldRules.MellowDieOnTouch;
        }
    }
}
