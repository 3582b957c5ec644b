/*
 * Builds a settings menu that edits the seeker enemy's values, which are held in static WorldRules
 * fields. Each entry starts with empty text. The constructor wires each entry's events to handlers
 * and adds it to MenuEntries, and Update rewrites every label from the current rule values so the
 * text shows the latest change. Numeric handlers step a value by a fixed amount and wrap around at
 * the ends of its range, while boolean handlers toggle. Because the rules are static, edits
 * outlast this screen and reach any code that reads WorldRules later.
 */
#region Using directives

using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;

#endregion

namespace Aria
{
    /// <summary>
    /// Lets the user adjust the settings of the seeker enemy.
    /// </summary>
    class SeekerSettingsMenuScreen : MenuScreen
    {
        #region Initialization

        /// <summary>
        /// Text is left empty here because Update fills in each label on every call.
        /// </summary>
        MenuEntry spawnMenuEntry = new MenuEntry(string.Empty);
        MenuEntry maximumVelocityMenuEntry = new MenuEntry(string.Empty);
        MenuEntry accelMenuEntry = new MenuEntry(string.Empty);
        MenuEntry dragMenuEntry = new MenuEntry(string.Empty);
        MenuEntry radiusMenuEntry = new MenuEntry(string.Empty);
        MenuEntry massMenuEntry = new MenuEntry(string.Empty);
        MenuEntry lifeMenuEntry = new MenuEntry(string.Empty);
        MenuEntry collisionsMenuEntry = new MenuEntry(string.Empty);
        MenuEntry synchronizedMenuEntry = new MenuEntry(string.Empty);
        MenuEntry damageMenuEntry = new MenuEntry(string.Empty);
        MenuEntry pointValueMenuEntry = new MenuEntry(string.Empty);
        MenuEntry fadeInMenuEntry = new MenuEntry(string.Empty);
        MenuEntry dieOnTouchMenuEntry = new MenuEntry(string.Empty);

        /// <summary>
        /// Constructor.
        /// </summary>
        public SeekerSettingsMenuScreen()
        {
            
            // Incremented reuses the Selected handler, so selecting and incrementing do the same
            // thing; handlers take plain EventArgs, which lets one method serve both the
            // PlayerEventArgs and EventArgs events.
            spawnMenuEntry.Selected +=
                new EventHandler<PlayerEventArgs>(SpawnMenuEntrySelected);
            spawnMenuEntry.Decremented +=
                new EventHandler<EventArgs>(SpawnMenuEntryDecremented);
            spawnMenuEntry.Incremented +=
                new EventHandler<EventArgs>(SpawnMenuEntrySelected);

            
            maximumVelocityMenuEntry.Selected +=
                new EventHandler<PlayerEventArgs>(MaximumVelocityMenuEntrySelected);
            maximumVelocityMenuEntry.Decremented +=
                new EventHandler<EventArgs>(MaximumVelocityMenuEntryDecremented);
            maximumVelocityMenuEntry.Incremented +=
                new EventHandler<EventArgs>(MaximumVelocityMenuEntrySelected);

            accelMenuEntry.Selected +=
                new EventHandler<PlayerEventArgs>(AccelMenuEntrySelected);
            accelMenuEntry.Decremented +=
                new EventHandler<EventArgs>(AccelMenuEntryDecremented);
            accelMenuEntry.Incremented +=
                new EventHandler<EventArgs>(AccelMenuEntrySelected);

            dragMenuEntry.Selected +=
                new EventHandler<PlayerEventArgs>(DragMenuEntrySelected);
            dragMenuEntry.Decremented +=
                new EventHandler<EventArgs>(DragMenuEntryDecremented);
            dragMenuEntry.Incremented +=
                new EventHandler<EventArgs>(DragMenuEntrySelected);

            radiusMenuEntry.Selected +=
                new EventHandler<PlayerEventArgs>(RadiusMenuEntrySelected);
            radiusMenuEntry.Decremented +=
                new EventHandler<EventArgs>(RadiusMenuEntryDecremented);
            radiusMenuEntry.Incremented +=
                new EventHandler<EventArgs>(RadiusMenuEntrySelected);

            massMenuEntry.Selected +=
                new EventHandler<PlayerEventArgs>(MassMenuEntrySelected);
            massMenuEntry.Decremented +=
                new EventHandler<EventArgs>(MassMenuEntryDecremented);
            massMenuEntry.Incremented +=
                new EventHandler<EventArgs>(MassMenuEntrySelected);

            lifeMenuEntry.Selected +=
                new EventHandler<PlayerEventArgs>(LifeMenuEntrySelected);
            lifeMenuEntry.Decremented +=
                new EventHandler<EventArgs>(LifeMenuEntryDecremented);
            lifeMenuEntry.Incremented +=
                new EventHandler<EventArgs>(LifeMenuEntrySelected);

            // For true/false rules, all three events share one toggle handler, so any of them
            // flips the value.
            collisionsMenuEntry.Selected +=
                new EventHandler<PlayerEventArgs>(CollisionsMenuEntrySelected);
            collisionsMenuEntry.Decremented +=
                new EventHandler<EventArgs>(CollisionsMenuEntrySelected);
            collisionsMenuEntry.Incremented +=
                new EventHandler<EventArgs>(CollisionsMenuEntrySelected);

            synchronizedMenuEntry.Selected +=
                new EventHandler<PlayerEventArgs>(SynchronizedMenuEntrySelected);
            synchronizedMenuEntry.Decremented +=
                new EventHandler<EventArgs>(SynchronizedMenuEntrySelected);
            synchronizedMenuEntry.Incremented +=
                new EventHandler<EventArgs>(SynchronizedMenuEntrySelected);

            damageMenuEntry.Selected +=
                new EventHandler<PlayerEventArgs>(DamageMenuEntrySelected);
            damageMenuEntry.Decremented +=
                new EventHandler<EventArgs>(DamageMenuEntryDecremented);
            damageMenuEntry.Incremented +=
                new EventHandler<EventArgs>(DamageMenuEntrySelected);

            pointValueMenuEntry.Selected +=
                new EventHandler<PlayerEventArgs>(PointValueMenuEntrySelected);
            pointValueMenuEntry.Decremented +=
                new EventHandler<EventArgs>(PointValueMenuEntryDecremented);
            pointValueMenuEntry.Incremented +=
                new EventHandler<EventArgs>(PointValueMenuEntrySelected);
        
            fadeInMenuEntry.Selected +=
                new EventHandler<PlayerEventArgs>(FadeInMenuEntrySelected);
            fadeInMenuEntry.Decremented +=
                new EventHandler<EventArgs>(FadeInMenuEntryDecremented);
            fadeInMenuEntry.Incremented +=
                new EventHandler<EventArgs>(FadeInMenuEntrySelected);

            dieOnTouchMenuEntry.Selected +=
                new EventHandler<PlayerEventArgs>(DieOnTouchMenuEntrySelected);
            dieOnTouchMenuEntry.Decremented +=
                new EventHandler<EventArgs>(DieOnTouchMenuEntrySelected);
            dieOnTouchMenuEntry.Incremented +=
                new EventHandler<EventArgs>(DieOnTouchMenuEntrySelected);
           
            // add our menu entries to the menu screen
            MenuEntries.Add(spawnMenuEntry);
            // Entries are added in the same order in which Update sets their labels.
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

        #endregion

        #region Update and Handle Input

        /// <summary>
        /// Fills in the latest values for the options screen menu text.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
                                                       bool coveredByOtherScreen)
        {
            // The base update runs first, then every label is rebuilt from WorldRules, so changes
            // made anywhere else also appear here.
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
            spawnMenuEntry.Text = "Spawn coefficient : " +
                WorldRules.SeekerSpawn;

            maximumVelocityMenuEntry.Text = "Maximum velocity : " +
                WorldRules.SeekerMaximumVelocity;

            accelMenuEntry.Text = "Acceleration : " +
                WorldRules.SeekerAcceleration;

            dragMenuEntry.Text = "Drag : " +
                WorldRules.SeekerDrag;

            radiusMenuEntry.Text = "Radius : " +
                WorldRules.SeekerRadius;

            massMenuEntry.Text = "Mass : " +
               WorldRules.SeekerMass;

            lifeMenuEntry.Text = "Life : " +
               WorldRules.SeekerLife;

            collisionsMenuEntry.Text = "Collisions : " +
              WorldRules.SeekerCollisions;

            synchronizedMenuEntry.Text = "Synchronized : " +
              WorldRules.SeekerSynchronized;

            damageMenuEntry.Text = "Damage : " +
              WorldRules.SeekerDamage;
            
            pointValueMenuEntry.Text = "Point value : " +
             WorldRules.SeekerPointValue;

            fadeInMenuEntry.Text = "Fade in time : " +
                WorldRules.SeekerFadeIn;

            dieOnTouchMenuEntry.Text = "Die on touch : " +
                WorldRules.SeekerDieOnTouch;
           
        }

        void SpawnMenuEntrySelected(object sender, EventArgs e)
        {
            // The spawn coefficient steps by 0.1 between 0 and 5; for example, 5.0 + 0.1 = 5.1
            // exceeds 5 and wraps to 0.
            WorldRules.SeekerSpawn += 0.1f;
            if (WorldRules.SeekerSpawn > 5.0f) 
                WorldRules.SeekerSpawn = 0.0f;
        }

        void SpawnMenuEntryDecremented(object sender, EventArgs e)
        {
            // Stepping below 0 wraps to the top value of 5.
            WorldRules.SeekerSpawn -= 0.1f;
            if (WorldRules.SeekerSpawn < 0.0f) 
                WorldRules.SeekerSpawn = 5.0f;
        }

        void MaximumVelocityMenuEntrySelected(object sender, EventArgs e)
        {
            // Steps of 40 from 128 reach 1008, and the next step to 1048 wraps back to 128, so
            // 1024 itself is reached only by decrementing below 128.
            WorldRules.SeekerMaximumVelocity += 40;
            if (WorldRules.SeekerMaximumVelocity > 1024) 
                WorldRules.SeekerMaximumVelocity = 128;
        }

        void MaximumVelocityMenuEntryDecremented(object sender, EventArgs e)
        {
            // From 1024, decrements give 984, 944 and so on; any value under 128 wraps to 1024.
            WorldRules.SeekerMaximumVelocity -= 40;
            if (WorldRules.SeekerMaximumVelocity < 128)
                WorldRules.SeekerMaximumVelocity = 1024;
        }

        void AccelMenuEntrySelected(object sender, EventArgs e)
        {
            // Acceleration moves in steps of 512; 65024 + 512 = 65536 exceeds 65535 and wraps to
            // 512.
            WorldRules.SeekerAcceleration += 512;
            if (WorldRules.SeekerAcceleration > 65535) 
                WorldRules.SeekerAcceleration = 512;
        }

        void AccelMenuEntryDecremented(object sender, EventArgs e)
        {
            // From 512 a step gives 0, which is below the floor, so the value wraps to 65535;
            // steps after that run 65023, 64511 and so on.
            WorldRules.SeekerAcceleration -= 512;
            if (WorldRules.SeekerAcceleration < 512) 
                WorldRules.SeekerAcceleration = 65535;
        }

        void DragMenuEntrySelected(object sender, EventArgs e)
        {
            // Drag steps by 0.2 within 1 to 10, wrapping to the opposite end when it leaves that
            // range.
            WorldRules.SeekerDrag += 0.2f;
            if (WorldRules.SeekerDrag > 10.0f)
                WorldRules.SeekerDrag = 1.0f;
        }

        void DragMenuEntryDecremented(object sender, EventArgs e)
        {
            WorldRules.SeekerDrag -= 0.2f;
            // 1.0 - 0.2 = 0.8 falls below the floor and wraps up to 10.
            if (WorldRules.SeekerDrag < 1.0f)
                WorldRules.SeekerDrag = 10.0f;
        }

        void RadiusMenuEntrySelected(object sender, EventArgs e)
        {
            // Radius steps by 2 from 12 to 48; 48 + 2 = 50 wraps to 12.
            WorldRules.SeekerRadius += 2;
            if (WorldRules.SeekerRadius > 48)
                WorldRules.SeekerRadius = 12;
        }

        void RadiusMenuEntryDecremented(object sender, EventArgs e)
        {
            // 12 - 2 = 10 falls below the floor and wraps to 48.
            WorldRules.SeekerRadius -= 2;
            if (WorldRules.SeekerRadius < 12)
                WorldRules.SeekerRadius = 48;
        }
        
        void MassMenuEntrySelected(object sender, EventArgs e)
        {
            // Mass steps by 4 within 4 to 128; 128 + 4 = 132 wraps to 4.
            WorldRules.SeekerMass += 4;
            if (WorldRules.SeekerMass > 128)
                WorldRules.SeekerMass = 4;
        }

        void MassMenuEntryDecremented(object sender, EventArgs e)
        {
            // 4 - 4 = 0 falls below the floor and wraps to 128.
            WorldRules.SeekerMass -= 4;
            if (WorldRules.SeekerMass < 4)
                WorldRules.SeekerMass = 128;
        }

        void LifeMenuEntrySelected(object sender, EventArgs e)
        {
            // Life runs from 1 to 100 in steps of one; 101 wraps to 1.
            WorldRules.SeekerLife++;
            if (WorldRules.SeekerLife > 100)
                WorldRules.SeekerLife = 1;
        }

        void LifeMenuEntryDecremented(object sender, EventArgs e)
        {
            // 0 falls below 1 and wraps to 100, so life can never be set to zero from this menu.
            WorldRules.SeekerLife--;
            if (WorldRules.SeekerLife < 1)
                WorldRules.SeekerLife = 100;
        }

        void CollisionsMenuEntrySelected(object sender, EventArgs e)
        {
            // Boolean rules simply flip and have no range to check.
            WorldRules.SeekerCollisions = !WorldRules.SeekerCollisions;
        }

        void SynchronizedMenuEntrySelected(object sender, EventArgs e)
        {
            WorldRules.SeekerSynchronized = !WorldRules.SeekerSynchronized;
        }

        void DamageMenuEntrySelected(object sender, EventArgs e)
        {
            // Damage runs from 10 to 100; 100 + 1 wraps to the floor of 10, not to 1.
            WorldRules.SeekerDamage++;
            if (WorldRules.SeekerDamage > 100)
                WorldRules.SeekerDamage = 10;
        }

        void DamageMenuEntryDecremented(object sender, EventArgs e)
        {
            WorldRules.SeekerDamage--;
            // 10 - 1 = 9 wraps up to 100.
            if (WorldRules.SeekerDamage < 10)
                WorldRules.SeekerDamage = 100;
        }

        void PointValueMenuEntrySelected(object sender, EventArgs e)
        {
            // Point value runs from 1 to 50; 51 wraps to 1.
            WorldRules.SeekerPointValue++;
            if (WorldRules.SeekerPointValue > 50)
                WorldRules.SeekerPointValue = 1;
        }

        void PointValueMenuEntryDecremented(object sender, EventArgs e)
        {
            // 0 falls below 1 and wraps to 50.
            WorldRules.SeekerPointValue--;
            if (WorldRules.SeekerPointValue < 1)
                WorldRules.SeekerPointValue = 50;
        }

        void FadeInMenuEntrySelected(object sender, EventArgs e)
        {
            // Fade-in steps by 0.1 within 0.2 to 2; 2.0 + 0.1 wraps to 0.2, so this menu never
            // sets it to zero.
            WorldRules.SeekerFadeIn += 0.1f;
            if (WorldRules.SeekerFadeIn > 2f)
                WorldRules.SeekerFadeIn = 0.2f;
        }

        void FadeInMenuEntryDecremented(object sender, EventArgs e)
        {
            // 0.2 - 0.1 = 0.1 falls below 0.2 and wraps to 2.
            WorldRules.SeekerFadeIn -= 0.1f;
            if (WorldRules.SeekerFadeIn < 0.2f)
                WorldRules.SeekerFadeIn = 2f;
        }

        void DieOnTouchMenuEntrySelected(object sender, EventArgs e)
        {
            // Flips the rule; like the other toggles, it has no range to wrap.
            WorldRules.SeekerDieOnTouch = !WorldRules.SeekerDieOnTouch;
        }
         #endregion
    }
}
