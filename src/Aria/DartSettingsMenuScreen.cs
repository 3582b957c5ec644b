/*
 * Edits the dart settings held in WorldRules through a menu of thirteen entries. Numeric entries
 * step up on Selected or Incremented and down on Decremented. Past either end of their range they
 * wrap to the opposite end instead of clamping. The two boolean entries flip on any of the three
 * events. Update rewrites every label from the current WorldRules values on each call, so the
 * handlers only change values and never touch text.
 */
using System;
using Microsoft.Xna.Framework;

namespace Aria {
    class DartSettingsMenuScreen : MenuScreen {
        /// <summary>
        /// Labels start empty and get their text only in Update, so an entry shows blank until the
        /// first Update has run.
        /// </summary>
        MenuEntry spawnMenuEntry = new MenuEntry(String.Empty);
        MenuEntry maximumVelocityMenuEntry = new MenuEntry(String.Empty);
        MenuEntry accelMenuEntry = new MenuEntry(String.Empty);
        MenuEntry dragMenuEntry = new MenuEntry(String.Empty);
        MenuEntry radiusMenuEntry = new MenuEntry(String.Empty);
        MenuEntry massMenuEntry = new MenuEntry(String.Empty);
        MenuEntry lifeMenuEntry = new MenuEntry(String.Empty);
        MenuEntry collisionsMenuEntry = new MenuEntry(String.Empty);
        MenuEntry damageMenuEntry = new MenuEntry(String.Empty);
        MenuEntry pointValueMenuEntry = new MenuEntry(String.Empty);
        MenuEntry fadeInMenuEntry = new MenuEntry(String.Empty);
        MenuEntry dieOnTouchMenuEntry = new MenuEntry(String.Empty);
        MenuEntry waitTimeMenuEntry = new MenuEntry(String.Empty);

        public DartSettingsMenuScreen() {
            // Selected and Incremented share one handler, so selecting an entry steps it up the
            // same way incrementing does.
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

            // Every event, Decremented included, goes to the toggle, so any action on this entry
            // flips it.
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

            waitTimeMenuEntry.Selected += WaitTimeMenuEntrySelected;
            waitTimeMenuEntry.Decremented += WaitTimeMenuEntryDecremented;
            waitTimeMenuEntry.Incremented += WaitTimeMenuEntrySelected;

            // Add entries to the menu.
            MenuEntries.Add(spawnMenuEntry);
            // The order of these Add calls fixes the on-screen order, which matches the field
            // order and starts with the spawn entry added just above.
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
            MenuEntries.Add(waitTimeMenuEntry);
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
                                                       bool coveredByOtherScreen) {
            // The base update runs first. The label refresh after it reads WorldRules directly, so
            // a value changed anywhere appears on the next call.
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            spawnMenuEntry.Text = "Spawn coefficient : " + WorldRules.DartSpawn.ToString();
            maximumVelocityMenuEntry.Text = "Maximum velocity : " + WorldRules.DartMaximumVelocity.ToString();
            accelMenuEntry.Text = "Acceleration : " + WorldRules.DartAcceleration.ToString();
            dragMenuEntry.Text = "Drag : " + WorldRules.DartDrag.ToString();
            radiusMenuEntry.Text = "Radius : " + WorldRules.DartRadius.ToString();
            massMenuEntry.Text = "Mass : " + WorldRules.DartMass.ToString();
            lifeMenuEntry.Text = "Life : " + WorldRules.DartLife.ToString();
            // Boolean settings print as True or False through bool.ToString.
            collisionsMenuEntry.Text = "Collisions : " + WorldRules.DartCollisions.ToString();
            damageMenuEntry.Text = "Damage : " + WorldRules.DartDamage.ToString();
            pointValueMenuEntry.Text = "Point value : " + WorldRules.DartPointValue.ToString();
            fadeInMenuEntry.Text = "Fade in time : " + WorldRules.DartFadeIn.ToString();
            dieOnTouchMenuEntry.Text = "Die on touch : " + WorldRules.DartDieOnTouch.ToString();
            waitTimeMenuEntry.Text = "Wait time : " + WorldRules.DartWaitTime.ToString();
        }

        /// <summary>
        /// The range is 0 to 5 in steps of 0.1. From 5.0 a step gives 5.1, which is above 5 and
        /// wraps to 0.0. Only the top bound is checked here.
        /// </summary>
        void SpawnMenuEntrySelected(object sender, EventArgs e) {
            WorldRules.DartSpawn = WorldRules.DartSpawn + 0.1f;
            if (WorldRules.DartSpawn > 5.0f)
                WorldRules.DartSpawn = 0.0f;
        }

        /// <summary>
        /// From 0.0 a step gives -0.1, which is below 0, so it wraps to 5.0.
        /// </summary>
        void SpawnMenuEntryDecremented(object sender, EventArgs e) {
            WorldRules.DartSpawn = WorldRules.DartSpawn - 0.1f;
            if (WorldRules.DartSpawn < 0.0f)
                WorldRules.DartSpawn = 5.0f;
        }

        /// <summary>
        /// Steps of 40 over 128 to 1024. Starting at 128 the values run 168, 208 and on to 1008,
        /// and the next step, 1048, wraps to 128.
        /// </summary>
        void MaximumVelocityMenuEntrySelected(object sender, EventArgs e) {
            WorldRules.DartMaximumVelocity = WorldRules.DartMaximumVelocity + 40.0f;
            if (WorldRules.DartMaximumVelocity > 1024.0f)
                WorldRules.DartMaximumVelocity = 128.0f;
        }

        /// <summary>
        /// Going down, 128 becomes 88 and wraps to 1024, which is not on the
        /// 128-plus-multiples-of-40 grid, so stepping down from there visits 984, 944 and so on.
        /// </summary>
        void MaximumVelocityMenuEntryDecremented(object sender, EventArgs e) {
            WorldRules.DartMaximumVelocity = WorldRules.DartMaximumVelocity - 40.0f;
            if (WorldRules.DartMaximumVelocity < 128.0f)
                WorldRules.DartMaximumVelocity = 1024.0f;
        }

        /// <summary>
        /// Steps of 128 over 512 to 8192. 8192 is 512 plus 60 steps, so the grid lands on the top
        /// exactly, and 8192 plus 128 wraps to 512.
        /// </summary>
        void AccelMenuEntrySelected(object sender, EventArgs e) {
            WorldRules.DartAcceleration = WorldRules.DartAcceleration + 128.0f;
            if (WorldRules.DartAcceleration > 8192.0f)
                WorldRules.DartAcceleration = 512.0f;
        }

        /// <summary>
        /// 512 minus 128 is 384, below the floor, so it wraps to 8192.
        /// </summary>
        void AccelMenuEntryDecremented(object sender, EventArgs e) {
            WorldRules.DartAcceleration = WorldRules.DartAcceleration - 128.0f;
            if (WorldRules.DartAcceleration < 512.0f)
                WorldRules.DartAcceleration = 8192.0f;
        }

        /// <summary>
        /// Steps of 0.2 over 1 to 10; going past 10 wraps to 1.0.
        /// </summary>
        void DragMenuEntrySelected(object sender, EventArgs e) {
            WorldRules.DartDrag = WorldRules.DartDrag + 0.2f;
            if (WorldRules.DartDrag > 10.0f)
                WorldRules.DartDrag = 1.0f;
        }

        /// <summary>
        /// Going below 1.0 wraps to 10.0; for example, 1.0 becomes 0.8 and then 10.0.
        /// </summary>
        void DragMenuEntryDecremented(object sender, EventArgs e) {
            WorldRules.DartDrag = WorldRules.DartDrag - 0.2f;
            if (WorldRules.DartDrag < 1.0f)
                WorldRules.DartDrag = 10.0f;
        }

        /// <summary>
        /// Steps of 2 over 4 to 48. 48 becomes 50 and wraps to 4.
        /// </summary>
        void RadiusMenuEntrySelected(object sender, EventArgs e) {
            WorldRules.DartRadius = WorldRules.DartRadius + 2.0f;
            if (WorldRules.DartRadius > 48.0f)
                WorldRules.DartRadius = 4.0f;
        }

        /// <summary>
        /// 4 becomes 2, which is below the floor, and wraps to 48.
        /// </summary>
        void RadiusMenuEntryDecremented(object sender, EventArgs e) {
            WorldRules.DartRadius = WorldRules.DartRadius - 2.0f;
            if (WorldRules.DartRadius < 4.0f)
                WorldRules.DartRadius = 48.0f;
        }

        /// <summary>
        /// Steps of 4 over 4 to 128. 128 becomes 132 and wraps to 4.
        /// </summary>
        void MassMenuEntrySelected(object sender, EventArgs e) {
            WorldRules.DartMass = WorldRules.DartMass + 4.0f;
            if (WorldRules.DartMass > 128.0f)
                WorldRules.DartMass = 4.0f;
        }

        /// <summary>
        /// 4 becomes 0 and wraps to 128.
        /// </summary>
        void MassMenuEntryDecremented(object sender, EventArgs e) {
            WorldRules.DartMass = WorldRules.DartMass - 4.0f;
            if (WorldRules.DartMass < 4.0f)
                WorldRules.DartMass = 128.0f;
        }

        /// <summary>
        /// Whole-number life runs from 1 to 100, and 100 plus 1 wraps to 1.
        /// </summary>
        void LifeMenuEntrySelected(object sender, EventArgs e) {
            WorldRules.DartLife = WorldRules.DartLife + 1;
            if (WorldRules.DartLife > 100)
                WorldRules.DartLife = 1;
        }

        /// <summary>
        /// Life never stays below 1 here: 1 minus 1 is 0, which wraps to 100.
        /// </summary>
        void LifeMenuEntryDecremented(object sender, EventArgs e) {
            WorldRules.DartLife = WorldRules.DartLife - 1;
            if (WorldRules.DartLife < 1)
                WorldRules.DartLife = 100;
        }

        /// <summary>
        /// Flips the flag. It is bound to all three events, so the direction of the step makes no
        /// difference.
        /// </summary>
        void CollisionsMenuEntrySelected(object sender, EventArgs e) {
            WorldRules.DartCollisions = !WorldRules.DartCollisions;
        }

        /// <summary>
        /// The floor is 10, not 1, so 100 plus 1 wraps to 10.
        /// </summary>
        void DamageMenuEntrySelected(object sender, EventArgs e) {
            WorldRules.DartDamage = WorldRules.DartDamage + 1;
            if (WorldRules.DartDamage > 100)
                WorldRules.DartDamage = 10;
        }

        /// <summary>
        /// 10 minus 1 is 9, which is below the floor of 10, so it wraps to 100.
        /// </summary>
        void DamageMenuEntryDecremented(object sender, EventArgs e) {
            WorldRules.DartDamage = WorldRules.DartDamage - 1;
            if (WorldRules.DartDamage < 10)
                WorldRules.DartDamage = 100;
        }

        /// <summary>
        /// Point value runs from 1 to 50, and 51 wraps to 1.
        /// </summary>
        void PointValueMenuEntrySelected(object sender, EventArgs e) {
            WorldRules.DartPointValue = WorldRules.DartPointValue + 1;
            if (WorldRules.DartPointValue > 50)
                WorldRules.DartPointValue = 1;
        }

        /// <summary>
        /// 1 minus 1 is 0, which wraps to 50.
        /// </summary>
        void PointValueMenuEntryDecremented(object sender, EventArgs e) {
            WorldRules.DartPointValue = WorldRules.DartPointValue - 1;
            if (WorldRules.DartPointValue < 1)
                WorldRules.DartPointValue = 50;
        }

        /// <summary>
        /// Fade-in runs from 0.2 to 2.0 in steps of 0.1. Passing 2.0 wraps to 0.2, not to 0.
        /// </summary>
        void FadeInMenuEntrySelected(object sender, EventArgs e) {
            WorldRules.DartFadeIn = WorldRules.DartFadeIn + 0.1f;
            if (WorldRules.DartFadeIn > 2.0f)
                WorldRules.DartFadeIn = 0.2f;
        }

        /// <summary>
        /// 0.2 minus 0.1 gives about 0.1, which is below 0.2, so it wraps to 2.0.
        /// </summary>
        void FadeInMenuEntryDecremented(object sender, EventArgs e) {
            WorldRules.DartFadeIn = WorldRules.DartFadeIn - 0.1f;
            if (WorldRules.DartFadeIn < 0.2f)
                WorldRules.DartFadeIn = 2.0f;
        }

        /// <summary>
        /// This toggle is wired to all three events, like the collisions entry.
        /// </summary>
        void DieOnTouchMenuEntrySelected(object sender, EventArgs e) {
            WorldRules.DartDieOnTouch = !WorldRules.DartDieOnTouch;
        }

        /// <summary>
        /// Wait time runs from 0.2 to 4.0 in steps of 0.1. Passing 4.0 wraps to 0.2.
        /// </summary>
        void WaitTimeMenuEntrySelected(object sender, EventArgs e) {
            WorldRules.DartWaitTime = WorldRules.DartWaitTime + 0.1f;
            if (WorldRules.DartWaitTime > 4.0f)
                WorldRules.DartWaitTime = 0.2f;
        }

        /// <summary>
        /// 0.2 minus 0.1 falls below 0.2 and wraps to 4.0.
        /// </summary>
        void WaitTimeMenuEntryDecremented(object sender, EventArgs e) {
            WorldRules.DartWaitTime = WorldRules.DartWaitTime - 0.1f;
            if (WorldRules.DartWaitTime < 0.2f)
                WorldRules.DartWaitTime = 4.0f;
        }
    }
}
