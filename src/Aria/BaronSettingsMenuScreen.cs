using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace Aria
{
    /// <summary>
    /// It handles the menu screens for setting the variables values for baron enemies.
    /// </summary>
    class BaronSettingsMenuScreen : MenuScreen
    {
        /// <summary>
        /// This menu entry displays all associated values, and allows for various to be changed.
        /// </summary>
        private MenuEntry spawnMenuEntry = new MenuEntry(string.Empty);
        /// <summary>
        /// Each of these entries has its text rebuilt from WorldRules on every Update, so the empty
        /// string given here is never what is shown.
        /// </summary>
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
        private MenuEntry waitTimeMenuEntry = new MenuEntry(string.Empty);
        private MenuEntry initialSpeedMenuEntry = new MenuEntry(string.Empty);

        /// <summary>
        /// Constructor.
        /// </summary>
        public BaronSettingsMenuScreen() 
        {
            // Create our menu entries.
            spawnMenuEntry.Selected += new EventHandler<PlayerEventArgs>(SpawnMenuEntrySelected);
            spawnMenuEntry.Decremented += new EventHandler<EventArgs>(SpawnMenuEntryDecremented);
            // Increment reuses the Selected handler, so selecting an entry and pressing increment
            // both step the value up by the same amount.
            spawnMenuEntry.Incremented += new EventHandler<EventArgs>(SpawnMenuEntrySelected);
            maximumVelocityMenuEntry.Selected += new EventHandler<PlayerEventArgs>(MaximumVelocityMenuEntrySelected);
            maximumVelocityMenuEntry.Decremented += new EventHandler<EventArgs>(MaximumVelocityMenuEntryDecremented);
            maximumVelocityMenuEntry.Incremented += new EventHandler<EventArgs>(MaximumVelocityMenuEntrySelected);
            accelMenuEntry.Selected += new EventHandler<PlayerEventArgs>(AccelMenuEntrySelected);
            accelMenuEntry.Decremented += new EventHandler<EventArgs>(AccelMenuEntryDecremented);
            accelMenuEntry.Incremented += new EventHandler<EventArgs>(AccelMenuEntrySelected);
            dragMenuEntry.Selected += new EventHandler<PlayerEventArgs>(DragMenuEntrySelected);
            dragMenuEntry.Decremented += new EventHandler<EventArgs>(DragMenuEntryDecremented);
            dragMenuEntry.Incremented += new EventHandler<EventArgs>(DragMenuEntrySelected);
            radiusMenuEntry.Selected += new EventHandler<PlayerEventArgs>(RadiusMenuEntrySelected);
            radiusMenuEntry.Decremented += new EventHandler<EventArgs>(RadiusMenuEntryDecremented);
            radiusMenuEntry.Incremented += new EventHandler<EventArgs>(RadiusMenuEntrySelected);
            massMenuEntry.Selected += new EventHandler<PlayerEventArgs>(MassMenuEntrySelected);
            massMenuEntry.Decremented += new EventHandler<EventArgs>(MassMenuEntryDecremented);
            massMenuEntry.Incremented += new EventHandler<EventArgs>(MassMenuEntrySelected);
            lifeMenuEntry.Selected += new EventHandler<PlayerEventArgs>(LifeMenuEntrySelected);
            lifeMenuEntry.Decremented += new EventHandler<EventArgs>(LifeMenuEntryDecremented);
            lifeMenuEntry.Incremented += new EventHandler<EventArgs>(LifeMenuEntrySelected);
            collisionsMenuEntry.Selected += new EventHandler<PlayerEventArgs>(CollisionsMenuEntrySelected);
            // Collisions and die-on-touch are booleans, so select, increment and decrement all
            // just toggle them.
            collisionsMenuEntry.Decremented += new EventHandler<EventArgs>(CollisionsMenuEntrySelected);
            collisionsMenuEntry.Incremented += new EventHandler<EventArgs>(CollisionsMenuEntrySelected);
            damageMenuEntry.Selected += new EventHandler<PlayerEventArgs>(DamageMenuEntrySelected);
            damageMenuEntry.Decremented += new EventHandler<EventArgs>(DamageMenuEntryDecremented);
            damageMenuEntry.Incremented += new EventHandler<EventArgs>(DamageMenuEntrySelected);
            pointValueMenuEntry.Selected += new EventHandler<PlayerEventArgs>(PointValueMenuEntrySelected);
            pointValueMenuEntry.Decremented += new EventHandler<EventArgs>(PointValueMenuEntryDecremented);
            pointValueMenuEntry.Incremented += new EventHandler<EventArgs>(PointValueMenuEntrySelected);
            fadeInMenuEntry.Selected += new EventHandler<PlayerEventArgs>(FadeInMenuEntrySelected);
            fadeInMenuEntry.Decremented += new EventHandler<EventArgs>(FadeInMenuEntryDecremented);
            fadeInMenuEntry.Incremented += new EventHandler<EventArgs>(FadeInMenuEntrySelected);
            dieOnTouchMenuEntry.Selected += new EventHandler<PlayerEventArgs>(DieOnTouchMenuEntrySelected);
            dieOnTouchMenuEntry.Decremented += new EventHandler<EventArgs>(DieOnTouchMenuEntrySelected);
            dieOnTouchMenuEntry.Incremented += new EventHandler<EventArgs>(DieOnTouchMenuEntrySelected);
            waitTimeMenuEntry.Selected += new EventHandler<PlayerEventArgs>(WaitTimeMenuEntrySelected);
            waitTimeMenuEntry.Decremented += new EventHandler<EventArgs>(WaitTimeMenuEntryDecremented);
            waitTimeMenuEntry.Incremented += new EventHandler<EventArgs>(WaitTimeMenuEntrySelected);
            initialSpeedMenuEntry.Selected += new EventHandler<PlayerEventArgs>(InitialSpeedMenuEntrySelected);
            initialSpeedMenuEntry.Decremented += new EventHandler<EventArgs>(InitialSpeedMenuEntryDecremented);
            initialSpeedMenuEntry.Incremented += new EventHandler<EventArgs>(InitialSpeedMenuEntrySelected);

            // Add entries to the menu.
            MenuEntries.Add(spawnMenuEntry);
            // The order of these Add calls sets the on-screen order.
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
            MenuEntries.Add(initialSpeedMenuEntry);
        }

        /// <summary>
        /// This method updates all of the values whenever the menu screen is updated, ensuring that the variables displayed correspond to those in the "WorldRules" class.
        /// </summary>
        /// <param name="gameTime">The game time.</param>
        /// <param name="otherScreenHasFocus">Indicates if another screen has the focus.</param>
        /// <param name="coveredByOtherScreen">Indicates if this screen is covered by another screen.</param>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            // The base update runs first and the labels are rewritten after it, so any change made
            // by a handler shows up as text on the next frame.
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            // Update each menu entry text to display the current relevant value.
            spawnMenuEntry.Text = "Spawn coefficient : " + WorldRules.BaronSpawn.ToString();
            maximumVelocityMenuEntry.Text = "Maximum velocity : " + WorldRules.BaronMaximumVelocity.ToString();
            accelMenuEntry.Text = "Acceleration : " + WorldRules.BaronAcceleration.ToString();
            dragMenuEntry.Text = "Drag : " + WorldRules.BaronDrag.ToString();
            radiusMenuEntry.Text = "Radius : " + WorldRules.BaronRadius.ToString();
            massMenuEntry.Text = "Mass : " + WorldRules.BaronMass.ToString();
            lifeMenuEntry.Text = "Life : " + WorldRules.BaronLife.ToString();
            collisionsMenuEntry.Text = "Collisions : " + WorldRules.BaronCollisions.ToString();
            damageMenuEntry.Text = "Damage : " + WorldRules.BaronDamage.ToString();
            pointValueMenuEntry.Text = "Point value : " + WorldRules.BaronPointValue.ToString();
            fadeInMenuEntry.Text = "Fade in time : " + WorldRules.BaronFadeIn.ToString();
            dieOnTouchMenuEntry.Text = "Die on touch : " + WorldRules.BaronDieOnTouch.ToString();
            // The label says wait time, but the value shown and edited is BaronAccelerationTimer.
            waitTimeMenuEntry.Text = "Wait time : " + WorldRules.BaronAccelerationTimer.ToString();
            initialSpeedMenuEntry.Text = "Initial speed : " + WorldRules.BaronInitialSpeed.ToString();
        }

        /// <summary>
        /// This method increments the value of the baron spawn coefficient, variable length increments.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="e">Arguments of the associated event.</param>
        void SpawnMenuEntrySelected(object sender, EventArgs e)
        {
            // The 0.1 steps are float additions, so the value picks up rounding drift: after fifty
            // steps from 0 it can land a hair above or below 5, which changes whether the next
            // step wraps.
            WorldRules.BaronSpawn += 0.1f;
            // Going past 5 wraps to 0, and going below 0 wraps to 5, so the range is 0 to 5
            // inclusive.
            if (WorldRules.BaronSpawn > 5)
                WorldRules.BaronSpawn = 0;
        }

        /// <summary>
        /// This method decrements the value of the baron spawn coefficient, variable length increments.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="e">Arguments of the associated event.</param>
        void SpawnMenuEntryDecremented(object sender, EventArgs e)
        {
            WorldRules.BaronSpawn -= 0.1f;
            if (WorldRules.BaronSpawn < 0)
                WorldRules.BaronSpawn = 5;
        }

        /// <summary>
        /// This method increments the value of the baron maximum velocity, variable length increments.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="e">Arguments of the associated event.</param>
        void MaximumVelocityMenuEntrySelected(object sender, EventArgs e)
        {
            // Steps of 40 from 128 give 128, 168, ... 2048 exactly after 48 steps. A value that
            // started off that grid only returns to it after wrapping to 128.
            WorldRules.BaronMaximumVelocity += 40;
            if (WorldRules.BaronMaximumVelocity > 2048)
                WorldRules.BaronMaximumVelocity = 128;
        }

        /// <summary>
        /// This method decrements the value of the baron maximum velocity, variable length increments.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="e">Arguments of the associated event.</param>
        void MaximumVelocityMenuEntryDecremented(object sender, EventArgs e)
        {
            WorldRules.BaronMaximumVelocity -= 40;
            // The bounds are 128 and 2048. Stepping down from 128 reaches 88, which is below 128,
            // so it wraps to the top.
            if (WorldRules.BaronMaximumVelocity < 128)
                WorldRules.BaronMaximumVelocity = 2048;
        }

        /// <summary>
        /// This method increments the value of the baron acceleration, variable length increments.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="e">Arguments of the associated event.</param>
        void AccelMenuEntrySelected(object sender, EventArgs e)
        {
            WorldRules.BaronAcceleration += 0.02f;
            // The range is 0.02 to 1. Going over 1 wraps to the lowest value, 0.02, not to zero,
            // so the acceleration never becomes zero from this menu.
            if (WorldRules.BaronAcceleration > 1)
                WorldRules.BaronAcceleration = 0.02f;
        }

        /// <summary>
        /// This method decrements the value of the baron acceleration, variable length increments.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="e">Arguments of the associated event.</param>
        void AccelMenuEntryDecremented(object sender, EventArgs e)
        {
            WorldRules.BaronAcceleration -= 0.02f;
            // Because of float drift, a value that should be exactly 0.02 may compare slightly
            // below it and jump to 1 one step early.
            if (WorldRules.BaronAcceleration < 0.02f)
                WorldRules.BaronAcceleration = 1;
        }

        /// <summary>
        /// This method increments the value of the baron drag, variable length increments.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="e">Arguments of the associated event.</param>
        void DragMenuEntrySelected(object sender, EventArgs e)
        {
            WorldRules.BaronDrag += 0.2f;
            // Drag steps by 0.2 from 0 to 10. Zero is a reachable value here.
            if (WorldRules.BaronDrag > 10)
                WorldRules.BaronDrag = 0;
        }

        /// <summary>
        /// This method decrements the value of the baron drag, variable length increments.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="e">Arguments of the associated event.</param>
        void DragMenuEntryDecremented(object sender, EventArgs e)
        {
            WorldRules.BaronDrag -= 0.2f;
            if (WorldRules.BaronDrag < 0)
                WorldRules.BaronDrag = 10;
        }

        /// <summary>
        /// This method increments the value of the baron radius, variable length increments.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="e">Arguments of the associated event.</param>
        void RadiusMenuEntrySelected(object sender, EventArgs e)
        {
            WorldRules.BaronRadius += 2;
            // The radius cycles from 4 to 40 in steps of 2. Going past 40 gives 42, which wraps
            // back to 4.
            if (WorldRules.BaronRadius > 40)
                WorldRules.BaronRadius = 4;
        }

        /// <summary>
        /// This method decrements the value of the baron radius, variable length increments.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="e">Arguments of the associated event.</param>
        void RadiusMenuEntryDecremented(object sender, EventArgs e)
        {
            WorldRules.BaronRadius -= 2;
            if (WorldRules.BaronRadius < 4)
                WorldRules.BaronRadius = 40;
        }

        /// <summary>
        /// This method increments the value of the baron mass, variable length increments.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="e">Arguments of the associated event.</param>
        void MassMenuEntrySelected(object sender, EventArgs e)
        {
            WorldRules.BaronMass += 4;
            // Mass cycles from 4 to 1024 in steps of 4, giving 256 reachable values.
            if (WorldRules.BaronMass > 1024)
                WorldRules.BaronMass = 4;
        }

        /// <summary>
        /// This method decrements the value of the baron mass, variable length increments.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="e">Arguments of the associated event.</param>
        void MassMenuEntryDecremented(object sender, EventArgs e)
        {
            WorldRules.BaronMass -= 4;
            if (WorldRules.BaronMass < 4) 
                WorldRules.BaronMass = 1024;
        }

        /// <summary>
        /// This method increments the value of the baron life, variable length increments.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="e">Arguments of the associated event.</param>
        void LifeMenuEntrySelected(object sender, EventArgs e)
        {
            WorldRules.BaronLife += 32;
            // The upper bound is 32 * 8 * 256 = 65536, so life runs from 32 to 65536 in steps of
            // 32, which is 2048 values.
            if (WorldRules.BaronLife > 32 * 8 * 256)
                WorldRules.BaronLife = 32;
        }

        /// <summary>
        /// This method decrements the value of the baron life, variable length increments.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="e">Arguments of the associated event.</param>
        void LifeMenuEntryDecremented(object sender, EventArgs e)
        {
            WorldRules.BaronLife -= 32;
            // Stepping down from 32 gives 0, which wraps to 65536, so life never reaches zero
            // through this menu.
            if (WorldRules.BaronLife < 32)
                WorldRules.BaronLife = 32 * 8 * 256;
        }

        /// <summary>
        /// This method toggles the value of the baron collision bool.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="e">Arguments of the associated event.</param>
        void CollisionsMenuEntrySelected(object sender, EventArgs e)
        {
            WorldRules.BaronCollisions = !WorldRules.BaronCollisions;
        }

        /// <summary>
        /// This method increments the value of the baron damage, variable length increments.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="e">Arguments of the associated event.</param>
        void DamageMenuEntrySelected(object sender, EventArgs e)
        {
            WorldRules.BaronDamage += 10;
            // Damage cycles from 10 to 1000 in steps of 10.
            if (WorldRules.BaronDamage > 1000)
                WorldRules.BaronDamage = 10;
        }

        /// <summary>
        /// This method decrements the value of the baron damage, variable length increments.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="e">Arguments of the associated event.</param>
        void DamageMenuEntryDecremented(object sender, EventArgs e)
        {
            WorldRules.BaronDamage -= 10;
            if (WorldRules.BaronDamage < 10)
                WorldRules.BaronDamage = 1000;
        }

        /// <summary>
        /// This method increments the value of the baron point value, variable length increments.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="e">Arguments of the associated event.</param>
        void PointValueMenuEntrySelected(object sender, EventArgs e)
        {
            WorldRules.BaronPointValue += 10;
            // The point value cycles from 10 to 500 in steps of 10.
            if (WorldRules.BaronPointValue > 500)
                WorldRules.BaronPointValue = 10;
        }

        /// <summary>
        /// This method decrements the value of the baron point value, variable length increments.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="e">Arguments of the associated event.</param>
        void PointValueMenuEntryDecremented(object sender, EventArgs e)
        {
            WorldRules.BaronPointValue -= 10;
            if (WorldRules.BaronPointValue < 10)
                WorldRules.BaronPointValue = 500;
        }

        /// <summary>
        /// This method increments the value of the baron fade in time, variable length increments.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="e">Arguments of the associated event.</param>
        void FadeInMenuEntrySelected(object sender, EventArgs e)
        {
            WorldRules.BaronFadeIn += 0.1f;
            // Fade-in runs from 0.2 to 4. Going past the top wraps to 0.2, not 0, so the fade time
            // stays positive.
            if (WorldRules.BaronFadeIn > 4)
                WorldRules.BaronFadeIn = 0.2f;
        }

        /// <summary>
        /// This method decrements the value of the baron fade in, variable length increments.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="e">Arguments of the associated event.</param>
        void FadeInMenuEntryDecremented(object sender, EventArgs e)
        {
            WorldRules.BaronFadeIn -= 0.1f;
            if (WorldRules.BaronFadeIn < 0.2f)
                WorldRules.BaronFadeIn = 4;
        }

        /// <summary>
        /// This method toggles the value of the baron die on touch bool.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="e">Arguments of the associated event.</param>
        void DieOnTouchMenuEntrySelected(object sender, EventArgs e)
        {
            WorldRules.BaronDieOnTouch = !WorldRules.BaronDieOnTouch;
        }

        /// <summary>
        /// This method increments the value of the baron wait time, variable length increments.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="e">Arguments of the associated event.</param>
        void WaitTimeMenuEntrySelected(object sender, EventArgs e)
        {
            WorldRules.BaronAccelerationTimer += 0.2f;
            // This timer runs from 0.4 to 8 in steps of 0.2. Going past the top wraps to 0.4.
            if (WorldRules.BaronAccelerationTimer > 8f)
                WorldRules.BaronAccelerationTimer = 0.4f;
        }

        /// <summary>
        /// This method decrements the value of the baron wait time, variable length increments.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="e">Arguments of the associated event.</param>
        void WaitTimeMenuEntryDecremented(object sender, EventArgs e)
        {
            WorldRules.BaronAccelerationTimer -= 0.2f;
            if (WorldRules.BaronAccelerationTimer < 0.4f)
                WorldRules.BaronAccelerationTimer = 8;
        }

        /// <summary>
        /// This method increments the value of the baron initial speed, variable length increments.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="e">Arguments of the associated event.</param>
        void InitialSpeedMenuEntrySelected(object sender, EventArgs e)
        {
            WorldRules.BaronInitialSpeed += 2;
            // Initial speed runs from 16 to 512 in steps of 2. Going past 512 gives 514, which
            // wraps to 16.
            if (WorldRules.BaronInitialSpeed > 512)
                WorldRules.BaronInitialSpeed = 16;
        }

        /// <summary>
        /// This method decrements the value of the baron initial speed, variable length increments.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="e">Arguments of the associated event.</param>
        void InitialSpeedMenuEntryDecremented(object sender, EventArgs e)
        {
            WorldRules.BaronInitialSpeed -= 2;
            if (WorldRules.BaronInitialSpeed < 16)
                WorldRules.BaronInitialSpeed = 512;
        }
    }
}
