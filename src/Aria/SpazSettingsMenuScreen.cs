using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Aria
{
    /// <summary>
    /// Edits the Spaz values of WorldRules in place. Each numeric setting steps up on select or
    /// increment and down on decrement, and wraps from one end of its range to the other instead of
    /// stopping.
    /// </summary>
    class SpazSettingsMenuScreen : MenuScreen
    {
        MenuEntry spawnMenuEntry = new MenuEntry(string.Empty);
        MenuEntry maximumVelocityMenuEntry = new MenuEntry(string.Empty);
        MenuEntry accelMenuEntry = new MenuEntry(string.Empty);
        MenuEntry dragMenuEntry = new MenuEntry(string.Empty);
        MenuEntry radiusMenuEntry = new MenuEntry(string.Empty);
        MenuEntry massMenuEntry = new MenuEntry(string.Empty);
        MenuEntry lifeMenuEntry = new MenuEntry(string.Empty);
        MenuEntry collisionsMenuEntry = new MenuEntry(string.Empty);
        MenuEntry damageMenuEntry = new MenuEntry(string.Empty);
        MenuEntry pointValueMenuEntry = new MenuEntry(string.Empty);
        MenuEntry fadeInMenuEntry = new MenuEntry(string.Empty);
        MenuEntry dieOnTouchMenuEntry = new MenuEntry(string.Empty);
        MenuEntry waitTimeMenuEntry = new MenuEntry(string.Empty);

        public SpazSettingsMenuScreen()
        {
            // These handlers take plain EventArgs while Selected is declared with PlayerEventArgs.
            // Method group conversion accepts the less derived parameter type, so the player index
            // is simply ignored.
            spawnMenuEntry.Selected += SpawnMenuEntrySelected;
            spawnMenuEntry.Decremented += SpawnMenuEntryDecremented;
            // Increment reuses the select handler, so both inputs raise the value by the same
            // step.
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
            collisionsMenuEntry.Selected += CollisionsMenuEntrySelected;
            // The two on/off settings bind all three events to one handler, so any input flips the
            // flag.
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

            // The order of adding sets the on-screen order of the entries.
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
            MenuEntries.Add(waitTimeMenuEntry);
        }

        /// <summary>
        /// Fills in the latest values for the settings menu entry text.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
                             bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            // Text is rebuilt every frame from WorldRules, so a value changed by a handler shows
            // on the next update without further wiring.
            spawnMenuEntry.Text = "Spawn coefficient : " +
                WorldRules.SpazSpawn;

            maximumVelocityMenuEntry.Text = "Maximum velocity : " +
                WorldRules.SpazMaximumVelocity;

            accelMenuEntry.Text = "Acceleration : " +
                WorldRules.SpazAcceleration;

            dragMenuEntry.Text = "Drag : " +
                WorldRules.SpazDrag;

            radiusMenuEntry.Text = "Radius : " +
                WorldRules.SpazRadius;

            massMenuEntry.Text = "Mass : " +
                WorldRules.SpazMass;

            lifeMenuEntry.Text = "Life : " +
                WorldRules.SpazLife;

            collisionsMenuEntry.Text = "Collisions : " +
                WorldRules.SpazCollisions;

            damageMenuEntry.Text = "Damage : " +
                WorldRules.SpazDamage;

            pointValueMenuEntry.Text = "Point value : " +
                WorldRules.SpazPointValue;

            fadeInMenuEntry.Text = "Fade in time : " +
                WorldRules.SpazFadeIn;

            dieOnTouchMenuEntry.Text = "Die on touch : " +
                WorldRules.SpazDieOnTouch;

            waitTimeMenuEntry.Text = "Wait time : " +
                WorldRules.SpazAccelerationTimer;
        }

        /// <summary>
        /// Event handler for when the spawn menu entry is selected.
        /// </summary>
        void SpawnMenuEntrySelected(object sender, EventArgs e)
        {
            // Range 0 to 5 in steps of 0.1. The float sum drifts slightly, so the shown value may
            // carry extra digits, and the wrap may come a step earlier or later than an exact
            // count would give.
            WorldRules.SpazSpawn += 0.1f;
            if (WorldRules.SpazSpawn > 5) WorldRules.SpazSpawn = 0;
        }

        /// <summary>
        /// Event handler for when the spawn menu entry is decremented.
        /// </summary>
        void SpawnMenuEntryDecremented(object sender, EventArgs e)
        {
            WorldRules.SpazSpawn -= 0.1f;
            if (WorldRules.SpazSpawn < 0) WorldRules.SpazSpawn = 5;
        }

        /// <summary>
        /// Event handler for when the maximum velocity menu entry is selected.
        /// </summary>
        void MaximumVelocityMenuEntrySelected(object sender, EventArgs e)
        {
            // Range 256 to 2048 in steps of 40. The span of 1792 is not a multiple of 40, so
            // rising and falling land on different values. Going up from 256 reaches 2016 and then
            // wraps, while wrapping down to 2048 continues with 2008, 1968 and so on.
            WorldRules.SpazMaximumVelocity += 40;
            if (WorldRules.SpazMaximumVelocity > 2048) WorldRules.SpazMaximumVelocity = 256;
        }

        /// <summary>
        /// Event handler for when the maximum velocity menu entry is decremented.
        /// </summary>
        void MaximumVelocityMenuEntryDecremented(object sender, EventArgs e)
        {
            WorldRules.SpazMaximumVelocity -= 40;
            if (WorldRules.SpazMaximumVelocity < 256) WorldRules.SpazMaximumVelocity = 2048;
        }

        /// <summary>
        /// Event handler for when the acceleration menu entry is selected.
        /// </summary>
        void AccelMenuEntrySelected(object sender, EventArgs e)
        {
            // Range 2 to 64 in steps of 2. Both ends are reachable from either direction.
            WorldRules.SpazAcceleration += 2;
            if (WorldRules.SpazAcceleration > 64) WorldRules.SpazAcceleration = 2;
        }

        /// <summary>
        /// Event handler for when the acceleration menu entry is decremented.
        /// </summary>
        void AccelMenuEntryDecremented(object sender, EventArgs e)
        {
            WorldRules.SpazAcceleration -= 2;
            if (WorldRules.SpazAcceleration < 2) WorldRules.SpazAcceleration = 64;
        }

        /// <summary>
        /// Event handler for when the drag menu entry is selected.
        /// </summary>
        void DragMenuEntrySelected(object sender, EventArgs e)
        {
            // Range 0 to 10 in steps of 0.2, with the same float drift as the spawn coefficient.
            WorldRules.SpazDrag += 0.2f;
            if (WorldRules.SpazDrag > 10) WorldRules.SpazDrag = 0;
        }

        /// <summary>
        /// Event handler for when the drag menu entry is decremented.
        /// </summary>
        void DragMenuEntryDecremented(object sender, EventArgs e)
        {
            WorldRules.SpazDrag -= 0.2f;
            if (WorldRules.SpazDrag < 0) WorldRules.SpazDrag = 10;
        }

        /// <summary>
        /// Event handler for when the radius menu entry is selected.
        /// </summary>
        void RadiusMenuEntrySelected(object sender, EventArgs e)
        {
            // Range 4 to 48 in steps of 2.
            WorldRules.SpazRadius += 2;
            if (WorldRules.SpazRadius > 48) WorldRules.SpazRadius = 4;
        }

        /// <summary>
        /// Event handler for when the radius menu entry is decremented.
        /// </summary>
        void RadiusMenuEntryDecremented(object sender, EventArgs e)
        {
            WorldRules.SpazRadius -= 2;
            if (WorldRules.SpazRadius < 4) WorldRules.SpazRadius = 48;
        }

        /// <summary>
        /// Event handler for when the mass menu entry is selected.
        /// </summary>
        void MassMenuEntrySelected(object sender, EventArgs e)
        {
            // Range 4 to 1024 in steps of 4.
            WorldRules.SpazMass += 4;
            if (WorldRules.SpazMass > 1024) WorldRules.SpazMass = 4;
        }

        /// <summary>
        /// Event handler for when the mass menu entry is decremented.
        /// </summary>
        void MassMenuEntryDecremented(object sender, EventArgs e)
        {
            WorldRules.SpazMass -= 4;
            if (WorldRules.SpazMass < 4) WorldRules.SpazMass = 1024;
        }

        /// <summary>
        /// Event handler for when the life menu entry is selected.
        /// </summary>
        void LifeMenuEntrySelected(object sender, EventArgs e)
        {
            // Range 4 to 512 in steps of 4.
            WorldRules.SpazLife += 4;
            if (WorldRules.SpazLife > 512) WorldRules.SpazLife = 4;
        }

        /// <summary>
        /// Event handler for when the life menu entry is decremented.
        /// </summary>
        void LifeMenuEntryDecremented(object sender, EventArgs e)
        {
            WorldRules.SpazLife -= 4;
            if (WorldRules.SpazLife < 4) WorldRules.SpazLife = 512;
        }

        /// <summary>
        /// Event handler for when the collisions menu entry is selected.
        /// </summary>
        void CollisionsMenuEntrySelected(object sender, EventArgs e)
        {
            WorldRules.SpazCollisions = !WorldRules.SpazCollisions;
        }

        /// <summary>
        /// Event handler for when the damage menu entry is selected.
        /// </summary>
        void DamageMenuEntrySelected(object sender, EventArgs e)
        {
            // Range 10 to 500 in steps of 10.
            WorldRules.SpazDamage += 10;
            if (WorldRules.SpazDamage > 500) WorldRules.SpazDamage = 10;
        }

        /// <summary>
        /// Event handler for when the damage menu entry is decremented.
        /// </summary>
        void DamageMenuEntryDecremented(object sender, EventArgs e)
        {
            WorldRules.SpazDamage -= 10;
            if (WorldRules.SpazDamage < 10) WorldRules.SpazDamage = 500;
        }

        /// <summary>
        /// Event handler for when the point value menu entry is selected.
        /// </summary>
        void PointValueMenuEntrySelected(object sender, EventArgs e)
        {
            // Range 2 to 100 in steps of 2.
            WorldRules.SpazPointValue += 2;
            if (WorldRules.SpazPointValue > 100) WorldRules.SpazPointValue = 2;
        }

        /// <summary>
        /// Event handler for when the point value menu entry is decremented.
        /// </summary>
        void PointValueMenuEntryDecremented(object sender, EventArgs e)
        {
            WorldRules.SpazPointValue -= 2;
            if (WorldRules.SpazPointValue < 2) WorldRules.SpazPointValue = 100;
        }

        /// <summary>
        /// Event handler for when the fade in menu entry is selected.
        /// </summary>
        void FadeInMenuEntrySelected(object sender, EventArgs e)
        {
            // Range 0.2 to 4 in steps of 0.1. The bottom is 0.2, not 0, so this menu never sets
            // the fade time to zero.
            WorldRules.SpazFadeIn += 0.1f;
            if (WorldRules.SpazFadeIn > 4) WorldRules.SpazFadeIn = 0.2f;
        }

        /// <summary>
        /// Event handler for when the fade in menu entry is decremented.
        /// </summary>
        void FadeInMenuEntryDecremented(object sender, EventArgs e)
        {
            // Because 0.1f is inexact, the value reached after several steps may sit just under
            // 0.2f, and then this wraps to 4 one step early.
            WorldRules.SpazFadeIn -= 0.1f;
            if (WorldRules.SpazFadeIn < 0.2f) WorldRules.SpazFadeIn = 4;
        }

        /// <summary>
        /// Event handler for when the die on touch menu entry is selected.
        /// </summary>
        void DieOnTouchMenuEntrySelected(object sender, EventArgs e)
        {
            WorldRules.SpazDieOnTouch = !WorldRules.SpazDieOnTouch;
        }

        /// <summary>
        /// Event handler for when the wait time menu entry is selected.
        /// </summary>
        void WaitTimeMenuEntrySelected(object sender, EventArgs e)
        {
            // Range 0.1 to 2 in steps of 0.1. The menu labels this value "Wait time" but stores it
            // in SpazAccelerationTimer.
            WorldRules.SpazAccelerationTimer += 0.1f;
            if (WorldRules.SpazAccelerationTimer > 2) WorldRules.SpazAccelerationTimer = 0.1f;
        }

        /// <summary>
        /// Event handler for when the wait time menu entry is decremented.
        /// </summary>
        void WaitTimeMenuEntryDecremented(object sender, EventArgs e)
        {
            WorldRules.SpazAccelerationTimer -= 0.1f;
            if (WorldRules.SpazAccelerationTimer < 0.1f) WorldRules.SpazAccelerationTimer = 2;
        }
    }
}
