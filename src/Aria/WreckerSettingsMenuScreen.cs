/*
 * Provides a menu screen that edits the Wrecker-prefixed settings held on WorldRules. It follows
 * the same scheme as the mellow screen: the constructor wires each entry's three events to step or
 * toggle handlers and fixes the entry order, and each Update rebuilds the labels from WorldRules.
 * Compared with the mellow screen, it has no synchronized entry and uses its own steps and ranges
 * for acceleration, drag, mass, life, damage, point value and fade-in. Every numeric handler
 * changes the value first and then wraps it to the opposite bound once it passes the range.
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
    class WreckerSettingsMenuScreen : MenuScreen
    {
        /// <summary>
        /// Each entry starts with empty text until the first Update writes its label.
        /// </summary>
        private MenuEntry spawnMenuEntry = new MenuEntry(string.Empty);
        private MenuEntry maximumVelocityMenuEntry = new MenuEntry(string.Empty);
        private MenuEntry accelMenuEntry = new MenuEntry(string.Empty);
        private MenuEntry dragMenuEntry = new MenuEntry(string.Empty);
        private MenuEntry radiusMenuEntry = new MenuEntry(string.Empty);
        private MenuEntry massMenuEntry = new MenuEntry(string.Empty);
        private MenuEntry lifeMenuEntry = new MenuEntry(string.Empty);
        private MenuEntry collisionsMenuEntry = new MenuEntry(string.Empty);
        private MenuEntry damageMenuEntry = new MenuEntry(string.Empty);
        private MenuEntry pointValueMenuEntry = new MenuEntry(string.Empty);
        private MenuEntry fadeInMenuEntry = new MenuEntry(string.Empty);
        private MenuEntry dieOnTouchMenuEntry = new MenuEntry(string.Empty);

        public WreckerSettingsMenuScreen()
        {
            // Incremented shares the Selected handler, so both raise the setting, and only
            // Decremented lowers it; this holds for each numeric entry here.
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
            // The collisions entry sends all three events to one toggle, so any of them flips the
            // flag; the die-on-touch entry is wired the same way.
            collisionsMenuEntry.Selected += CollisionsMenuEntrySelected;
            collisionsMenuEntry.Decremented += CollisionsMenuEntrySelected;
            collisionsMenuEntry.Incremented += CollisionsMenuEntrySelected;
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

            // The order of these adds is the order in which the entries are shown and navigated;
            // with no synchronized entry, damage follows collisions directly.
            MenuEntries.Add(spawnMenuEntry);
            MenuEntries.Add(maximumVelocityMenuEntry);
            MenuEntries.Add(accelMenuEntry);
            MenuEntries.Add(dragMenuEntry);
            MenuEntries.Add(radiusMenuEntry);
            MenuEntries.Add(massMenuEntry);
            MenuEntries.Add(lifeMenuEntry);
            MenuEntries.Add(collisionsMenuEntry);
            MenuEntries.Add(damageMenuEntry);
            MenuEntries.Add(pointValueMenuEntry);
            MenuEntries.Add(fadeInMenuEntry);
            MenuEntries.Add(dieOnTouchMenuEntry);
        }

        /// <summary>
        /// After the base update, every label is rewritten from WorldRules, so a handler's change
        /// becomes visible on the next Update.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            spawnMenuEntry.Text = "Spawn coefficient : " + WorldRules.WreckerSpawn.ToString();
            maximumVelocityMenuEntry.Text = "Maximum velocity : " + WorldRules.WreckerMaximumVelocity.ToString();
            accelMenuEntry.Text = "Acceleration : " + WorldRules.WreckerAcceleration.ToString();
            dragMenuEntry.Text = "Drag : " + WorldRules.WreckerDrag.ToString();
            radiusMenuEntry.Text = "Radius : " + WorldRules.WreckerRadius.ToString();
            massMenuEntry.Text = "Mass : " + WorldRules.WreckerMass.ToString();
            lifeMenuEntry.Text = "Life : " + WorldRules.WreckerLife.ToString();
            collisionsMenuEntry.Text = "Collisions : " + WorldRules.WreckerCollisions.ToString();
            damageMenuEntry.Text = "Damage : " + WorldRules.WreckerDamage.ToString();
            pointValueMenuEntry.Text = "Point value : " + WorldRules.WreckerPointValue.ToString();
            fadeInMenuEntry.Text = "Fade in time : " + WorldRules.WreckerFadeIn.ToString();
            dieOnTouchMenuEntry.Text = "Die on touch : " + WorldRules.WreckerDieOnTouch.ToString();
        }

        /// <summary>
        /// Adds 0.1 and wraps to 0.0 once the result exceeds 5.0; a value already below 0 is only
        /// raised, not clamped.
        /// </summary>
        private void SpawnMenuEntrySelected(object sender, EventArgs e)
        {
            WorldRules.WreckerSpawn += 0.1f;
            if (WorldRules.WreckerSpawn > 5.0f)
                WorldRules.WreckerSpawn = 0.0f;
        }

        /// <summary>
        /// Subtracts 0.1; a result below 0.0 wraps to 5.0.
        /// </summary>
        private void SpawnMenuEntryDecremented(object sender, EventArgs e)
        {
            WorldRules.WreckerSpawn -= 0.1f;
            if (WorldRules.WreckerSpawn < 0.0f)
                WorldRules.WreckerSpawn = 5.0f;
        }
        /// <summary>
        /// Steps by 40 within 128 to 1024. From 128, upward steps reach 1008, then 1048 wraps to
        /// 128, so 1024 is reached only through the decrement wrap.
        /// </summary>
        private void MaximumVelocityMenuEntrySelected(object sender, EventArgs e)
        {
            WorldRules.WreckerMaximumVelocity += 40.0f;
            if (WorldRules.WreckerMaximumVelocity > 1024)
                WorldRules.WreckerMaximumVelocity = 128;
        }

        /// <summary>
        /// From 1024, downward steps end at 144, then 104 wraps back to 1024.
        /// </summary>
        private void MaximumVelocityMenuEntryDecremented(object sender, EventArgs e)
        {
            WorldRules.WreckerMaximumVelocity -= 40.0f;
            if (WorldRules.WreckerMaximumVelocity < 128)
                WorldRules.WreckerMaximumVelocity = 1024;
        }
        /// <summary>
        /// Acceleration is far narrower than on the mellow screen: 64 to 1024 in exact steps of 64,
        /// and 1088 wraps to 64.
        /// </summary>
        private void AccelMenuEntrySelected(object sender, EventArgs e)
        {
            WorldRules.WreckerAcceleration += 64.0f;
            if (WorldRules.WreckerAcceleration > 1024)
                WorldRules.WreckerAcceleration = 64;
        }

        /// <summary>
        /// From 64 a decrement gives 0, which wraps to 1024.
        /// </summary>
        private void AccelMenuEntryDecremented(object sender, EventArgs e)
        {
            WorldRules.WreckerAcceleration -= 64.0f;
            if (WorldRules.WreckerAcceleration < 64)
                WorldRules.WreckerAcceleration = 1024;
        }

        /// <summary>
        /// The lower bound of 0.05 keeps drag above zero through these handlers; once the result
        /// passes 4.0, it wraps to 0.05.
        /// </summary>
        private void DragMenuEntrySelected(object sender, EventArgs e)
        {
            WorldRules.WreckerDrag += 0.05f;
            if (WorldRules.WreckerDrag > 4.0f)
                WorldRules.WreckerDrag = 0.05f;
        }

        /// <summary>
        /// A result below 0.05 wraps to 4.0.
        /// </summary>
        private void DragMenuEntryDecremented(object sender, EventArgs e)
        {
            WorldRules.WreckerDrag -= 0.05f;
            if (WorldRules.WreckerDrag < 0.05f)
                WorldRules.WreckerDrag = 4.0f;
        }

        /// <summary>
        /// Radius cycles 12 to 48 by 2; 50 wraps to 12.
        /// </summary>
        private void RadiusMenuEntrySelected(object sender, EventArgs e)
        {
            WorldRules.WreckerRadius += 2.0f;
            if (WorldRules.WreckerRadius > 48)
                WorldRules.WreckerRadius = 12;
        }

        /// <summary>
        /// From 12, 10 wraps to 48.
        /// </summary>
        private void RadiusMenuEntryDecremented(object sender, EventArgs e)
        {
            WorldRules.WreckerRadius -= 2.0f;
            if (WorldRules.WreckerRadius < 12)
                WorldRules.WreckerRadius = 48;
        }

        /// <summary>
        /// Mass runs from 16 to 512 in steps of 16; 528 wraps to 16.
        /// </summary>
        private void MassMenuEntrySelected(object sender, EventArgs e)
        {
            WorldRules.WreckerMass += 16;
            if (WorldRules.WreckerMass > 512)
                WorldRules.WreckerMass = 16;
        }

        /// <summary>
        /// After this handler the mass is never below 16, since any smaller result becomes 512.
        /// </summary>
        private void MassMenuEntryDecremented(object sender, EventArgs e)
        {
            WorldRules.WreckerMass -= 16;
            if (WorldRules.WreckerMass < 16)
                WorldRules.WreckerMass = 512;
        }

        /// <summary>
        /// Life uses coarse steps of 16 within 16 to 512, unlike the mellow screen's single steps
        /// up to 100; 528 wraps to 16.
        /// </summary>
        private void LifeMenuEntrySelected(object sender, EventArgs e)
        {
            WorldRules.WreckerLife += 16;
            if (WorldRules.WreckerLife > 512)
                WorldRules.WreckerLife = 16;
        }

        /// <summary>
        /// From 16, 0 wraps to 512.
        /// </summary>
        private void LifeMenuEntryDecremented(object sender, EventArgs e)
        {
            WorldRules.WreckerLife -= 16;
            if (WorldRules.WreckerLife < 16)
                WorldRules.WreckerLife = 512;
        }
        /// <summary>
        /// Negates the flag for collisions.
        /// </summary>
        private void CollisionsMenuEntrySelected(object sender, EventArgs e)
        {
            WorldRules.WreckerCollisions = !WorldRules.WreckerCollisions;
        }
        /// <summary>
        /// Damage cycles 4 to 512 in steps of 4; 516 wraps to 4.
        /// </summary>
        private void DamageMenuEntrySelected(object sender, EventArgs e)
        {
            WorldRules.WreckerDamage += 4;
            if (WorldRules.WreckerDamage > 512)
                WorldRules.WreckerDamage = 4;
        }

        /// <summary>
        /// From 4, 0 wraps to 512, so the damage stays at 4 or more after this handler.
        /// </summary>
        private void DamageMenuEntryDecremented(object sender, EventArgs e)
        {
            WorldRules.WreckerDamage -= 4;
            if (WorldRules.WreckerDamage < 4)
                WorldRules.WreckerDamage = 512;
        }
        /// <summary>
        /// Point value cycles 1 to 100, wider than the mellow cap of 50; 101 wraps to 1.
        /// </summary>
        private void PointValueMenuEntrySelected(object sender, EventArgs e)
        {
            WorldRules.WreckerPointValue += 1;
            if (WorldRules.WreckerPointValue > 100)
                WorldRules.WreckerPointValue = 1;
        }

        /// <summary>
        /// From 1, 0 wraps to 100.
        /// </summary>
        private void PointValueMenuEntryDecremented(object sender, EventArgs e)
        {
            WorldRules.WreckerPointValue -= 1;
            if (WorldRules.WreckerPointValue < 1)
                WorldRules.WreckerPointValue = 100;
        }

        /// <summary>
        /// Fade-in runs from 0.2 to 3.0 here, against 2.0 on the mellow screen; once the result
        /// passes 3.0, it wraps to 0.2.
        /// </summary>
        private void FadeInMenuEntrySelected(object sender, EventArgs e)
        {
            WorldRules.WreckerFadeIn += 0.1f;
            if (WorldRules.WreckerFadeIn > 3.0f)
                WorldRules.WreckerFadeIn = 0.2f;
        }

        /// <summary>
        /// A result below 0.2 wraps to 3.0.
        /// </summary>
        private void FadeInMenuEntryDecremented(object sender, EventArgs e)
        {
            WorldRules.WreckerFadeIn -= 0.1f;
            if (WorldRules.WreckerFadeIn < 0.2f)
                WorldRules.WreckerFadeIn = 3.0f;
        }

        /// <summary>
        /// Negates the flag; Selected, Incremented and Decremented all land here.
        /// </summary>
        private void DieOnTouchMenuEntrySelected(object sender, EventArgs e)
        {
            WorldRules.WreckerDieOnTouch = !WorldRules.WreckerDieOnTouch;
        }
    }
}
