using System;

namespace Aria
{
    /// <summary>
    /// The ship settings menu screen is popped up when the ship settings menu entry is
    /// selected from the options screen. 
    /// </summary>
    class ShipSettingsMenuScreen : MenuScreen
    {
        /// <summary>
        /// Every entry starts with empty text; Update fills in the label and current value each
        /// frame.
        /// </summary>
        MenuEntry maximumVelocityMenuEntry = new MenuEntry(string.Empty);

        MenuEntry speedMenuEntry = new MenuEntry(string.Empty);

        MenuEntry dragMenuEntry = new MenuEntry(string.Empty);

        MenuEntry radiusMenuEntry = new MenuEntry(string.Empty);


        MenuEntry massMenuEntry = new MenuEntry(string.Empty);


        MenuEntry powerUpScoreMenuEntry = new MenuEntry(string.Empty);

        MenuEntry deathPenaltyMenuEntry = new MenuEntry(string.Empty);


        MenuEntry shieldMaxMenuEntry = new MenuEntry(string.Empty);


        MenuEntry shieldRegenMenuEntry = new MenuEntry(string.Empty);

        MenuEntry shieldWaitMenuEntry = new MenuEntry(string.Empty);

        MenuEntry laserDamageMenuEntry = new MenuEntry(string.Empty);

        MenuEntry laserMassMenuEntry = new MenuEntry(string.Empty);

        MenuEntry laserSpeedMenuEntry = new MenuEntry(string.Empty);

        MenuEntry killsForBombMenuEntry = new MenuEntry(string.Empty);

        /// <summary>
        /// Constructor.
        /// </summary>
        public ShipSettingsMenuScreen()
        {
            // Hook up our menu entries.
            maximumVelocityMenuEntry.Selected += new EventHandler<PlayerEventArgs>(MaximumVelocityMenuEntrySelected);
            // Incremented is wired to the Selected handler, so both selecting and pressing right
            // step the value up. Only Decremented has its own handler.
            maximumVelocityMenuEntry.Decremented += new EventHandler<EventArgs>(MaximumVelocityMenuEntryDecremented);
            maximumVelocityMenuEntry.Incremented += new EventHandler<EventArgs>(MaximumVelocityMenuEntrySelected);

            speedMenuEntry.Selected += new EventHandler<PlayerEventArgs>(SpeedMenuEntrySelected);
            speedMenuEntry.Decremented += new EventHandler<EventArgs>(SpeedMenuEntryDecremented);
            speedMenuEntry.Incremented += new EventHandler<EventArgs>(SpeedMenuEntrySelected);

            dragMenuEntry.Selected += new EventHandler<PlayerEventArgs>(DragMenuEntrySelected);
            dragMenuEntry.Decremented += new EventHandler<EventArgs>(DragMenuEntryDecremented);
            dragMenuEntry.Incremented += new EventHandler<EventArgs>(DragMenuEntrySelected);

            radiusMenuEntry.Selected += new EventHandler<PlayerEventArgs>(RadiusMenuEntrySelected);
            radiusMenuEntry.Decremented += new EventHandler<EventArgs>(RadiusMenuEntryDecremented);
            radiusMenuEntry.Incremented += new EventHandler<EventArgs>(RadiusMenuEntrySelected);

            massMenuEntry.Selected += new EventHandler<PlayerEventArgs>(MassMenuEntrySelected);
            massMenuEntry.Decremented += new EventHandler<EventArgs>(MassMenuEntryDecremented);
            massMenuEntry.Incremented += new EventHandler<EventArgs>(MassMenuEntrySelected);


            powerUpScoreMenuEntry.Selected += new EventHandler<PlayerEventArgs>(PowerUpScoreMenuEntrySelected);
            powerUpScoreMenuEntry.Decremented += new EventHandler<EventArgs>(PowerUpScoreMenuEntryDecremented);
            powerUpScoreMenuEntry.Incremented += new EventHandler<EventArgs>(PowerUpScoreMenuEntrySelected);


           deathPenaltyMenuEntry.Selected += new EventHandler<PlayerEventArgs>(DeathPenaltyMenuEntrySelected);
           deathPenaltyMenuEntry.Decremented += new EventHandler<EventArgs>(DeathPenaltyMenuEntryDecremented);
           deathPenaltyMenuEntry.Incremented += new EventHandler<EventArgs>(DeathPenaltyMenuEntrySelected);


            shieldMaxMenuEntry.Selected += new EventHandler<PlayerEventArgs>(ShieldMaxMenuEntrySelected);
            shieldMaxMenuEntry.Decremented += new EventHandler<EventArgs>(ShieldMaxMenuEntryDecremented);
            shieldMaxMenuEntry.Incremented += new EventHandler<EventArgs>(ShieldMaxMenuEntrySelected);

            shieldRegenMenuEntry.Selected += new EventHandler<PlayerEventArgs>(ShieldRegenMenuEntrySelected);
            shieldRegenMenuEntry.Decremented += new EventHandler<EventArgs>(ShieldRegenMenuEntryDecremented);
            shieldRegenMenuEntry.Incremented += new EventHandler<EventArgs>(ShieldRegenMenuEntrySelected);

            shieldWaitMenuEntry.Selected += new EventHandler<PlayerEventArgs>(ShieldWaitMenuEntrySelected);
            shieldWaitMenuEntry.Decremented += new EventHandler<EventArgs>(ShieldWaitMenuEntryDecremented);
            shieldWaitMenuEntry.Incremented += new EventHandler<EventArgs>(ShieldWaitMenuEntrySelected);

            laserDamageMenuEntry.Selected += new EventHandler<PlayerEventArgs>(LaserDamageMenuEntrySelected);
            laserDamageMenuEntry.Decremented += new EventHandler<EventArgs>(LaserDamageMenuEntryDecremented);
            laserDamageMenuEntry.Incremented += new EventHandler<EventArgs>(LaserDamageMenuEntrySelected);

            laserMassMenuEntry.Selected += new EventHandler<PlayerEventArgs>(LaserMassMenuEntrySelected);
            laserMassMenuEntry.Decremented += new EventHandler<EventArgs>(LaserMassMenuEntryDecremented);
            laserMassMenuEntry.Incremented += new EventHandler<EventArgs>(LaserMassMenuEntrySelected);

            laserSpeedMenuEntry.Selected += new EventHandler<PlayerEventArgs>(LaserSpeedMenuEntrySelected);
            laserSpeedMenuEntry.Decremented += new EventHandler<EventArgs>(LaserSpeedMenuEntryDecremented);
            laserSpeedMenuEntry.Incremented += new EventHandler<EventArgs>(LaserSpeedMenuEntrySelected);

            killsForBombMenuEntry.Selected += new EventHandler<PlayerEventArgs>(KillsForBombMenuEntrySelected);
            killsForBombMenuEntry.Decremented += new EventHandler<EventArgs>(KillsForBombMenuEntryDecremented);
            killsForBombMenuEntry.Incremented += new EventHandler<EventArgs>(KillsForBombMenuEntrySelected);






            // Add entries to the menu.
            MenuEntries.Add(maximumVelocityMenuEntry);
            MenuEntries.Add(speedMenuEntry);
            MenuEntries.Add(dragMenuEntry);
            MenuEntries.Add(radiusMenuEntry);
            MenuEntries.Add(massMenuEntry);
            MenuEntries.Add(powerUpScoreMenuEntry);
            MenuEntries.Add(deathPenaltyMenuEntry);
            MenuEntries.Add(shieldMaxMenuEntry);
            MenuEntries.Add(shieldRegenMenuEntry);
            MenuEntries.Add(shieldWaitMenuEntry);
            MenuEntries.Add(laserDamageMenuEntry);
            MenuEntries.Add(laserMassMenuEntry);
            MenuEntries.Add(laserSpeedMenuEntry);
            MenuEntries.Add(killsForBombMenuEntry);

        }




        /// <summary>
        /// Fills in the latest values for the ship settings menu entries.
        /// </summary>
        public override void Update(Microsoft.Xna.Framework.GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            // The labels are rebuilt from WorldRules every frame, so they also show changes made
            // to these rules from anywhere else.
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            // Update each nested MenuEntry object.
            maximumVelocityMenuEntry.Text = "Maximum velocity : " + WorldRules.ShipMaximumVelocity.ToString();
            speedMenuEntry.Text = "Speed : " + WorldRules.ShipSpeed.ToString();
            dragMenuEntry.Text = "Drag : " + WorldRules.ShipDrag.ToString();
            radiusMenuEntry.Text = "Radius : " + WorldRules.ShipRadius.ToString();
            massMenuEntry.Text = "Mass : " + WorldRules.ShipMass.ToString();
            powerUpScoreMenuEntry.Text = "Power up score : " + WorldRules.PowerUpScore.ToString();
            deathPenaltyMenuEntry.Text = "Death penalty : " + WorldRules.DeathPointLoss.ToString();
            shieldMaxMenuEntry.Text = "Maximum shield : " + WorldRules.ShieldMaximum.ToString();
            shieldRegenMenuEntry.Text = "Shield regen : " + WorldRules.ShieldRegeneration.ToString();
            shieldWaitMenuEntry.Text = "Shield wait : " + WorldRules.ShieldWaitAfterHit.ToString();
            laserDamageMenuEntry.Text = "Weapon damage : " + WorldRules.LaserDamage.ToString();
            laserMassMenuEntry.Text = "Weapon mass : " + WorldRules.LaserMass.ToString();
            laserSpeedMenuEntry.Text = "Weapon speed : " + WorldRules.LaserSpeed.ToString();
            killsForBombMenuEntry.Text = "Kills for bomb : " + WorldRules.BombEnemies.ToString();

        }
        /// <summary>
        /// Event handler for when the maximum velocity menu entry is selected.
        /// </summary>
        void MaximumVelocityMenuEntrySelected(object sender, EventArgs e)
        {
            // Each setting steps through a fixed range that wraps around. Going past the top jumps
            // to the bottom, and going below the bottom jumps to the top. Here the range is 128 to
            // 1024 in steps of 64, so 960 goes to 1024, and 1024 wraps to 128.
            WorldRules.ShipMaximumVelocity += 64.0f;

            // The test is strictly greater than, so the top value itself can be reached before
            // wrapping.
            if (WorldRules.ShipMaximumVelocity > 1024.0f)
                WorldRules.ShipMaximumVelocity = 128.0f;
        }

        /// <summary>
        /// Event handler for when the maximum velocity menu entry is decremented.
        /// </summary>
        void MaximumVelocityMenuEntryDecremented(object sender, EventArgs e)
        {
            // Going below 128 wraps to 1024. A starting value off the 64 grid stays off it until
            // the first wrap.
            WorldRules.ShipMaximumVelocity -= 64.0f;

            if (WorldRules.ShipMaximumVelocity < 128.0f)
                WorldRules.ShipMaximumVelocity = 1024.0f;
        }

        /// <summary>
        /// Event handler for when the ship speed menu entry is selected.
        /// </summary>
        void SpeedMenuEntrySelected(object sender, EventArgs e)
        {
            // Range 512 to 8192 in steps of 128, which is 60 steps, so 8192 is reached exactly.
            WorldRules.ShipSpeed += 128.0f;

            if (WorldRules.ShipSpeed > 8192.0f)
                WorldRules.ShipSpeed = 512.0f;
        }

        /// <summary>
        /// Event handler for when the ship speed menu entry is decremented.
        /// </summary>
        void SpeedMenuEntryDecremented(object sender, EventArgs e)
        {
            // Going below 512 wraps to 8192.
            WorldRules.ShipSpeed -= 128.0f;

            if (WorldRules.ShipSpeed < 512.0f)
                WorldRules.ShipSpeed = 8192.0f;
        }




        /// <summary>
        /// Event handler for when the drag menu entry is selected.
        /// </summary>
        void DragMenuEntrySelected(object sender, EventArgs e)
        {
            // Range 6 to 32 in steps of 0.5. Halves add exactly in float arithmetic, so the ends
            // are reached exactly.
            WorldRules.ShipDrag += 0.5f;

            if (WorldRules.ShipDrag > 32.0f)
                WorldRules.ShipDrag = 6.0f;
        }

        /// <summary>
        /// Event handler for when the drag menu entry is decremented.
        /// </summary>
        void DragMenuEntryDecremented(object sender, EventArgs e)
        {
            // Going below 6 wraps to 32.
            WorldRules.ShipDrag -= 0.5f;

            if (WorldRules.ShipDrag < 6.0f)
                WorldRules.ShipDrag = 32.0f;
        }



        /// <summary>
        /// Event handler for when the ship radius menu entry is selected.
        /// </summary>
        void RadiusMenuEntrySelected(object sender, EventArgs e)
        {
            // Range 12 to 48 in steps of 2.
            WorldRules.ShipRadius += 2.0f;

            if (WorldRules.ShipRadius > 48.0f)
                WorldRules.ShipRadius = 12.0f;
        }

        /// <summary>
        /// Event handler for when the ship radius menu entry is decremented.
        /// </summary>
        void RadiusMenuEntryDecremented(object sender, EventArgs e)
        {
            // Going below 12 wraps to 48.
            WorldRules.ShipRadius -= 2.0f;

            if (WorldRules.ShipRadius < 12.0f)
                WorldRules.ShipRadius = 48.0f;
        }

        /// <summary>
        /// Event handler for when the ship mass menu entry is selected.
        /// </summary>
        void MassMenuEntrySelected(object sender, EventArgs e)
        {
            // Range 16 to 128 in steps of 4.
            WorldRules.ShipMass += 4.0f;

            if (WorldRules.ShipMass > 128.0f)
                WorldRules.ShipMass = 16.0f;
        }

        /// <summary>
        /// Event handler for when the ship mass menu entry is decremented.
        /// </summary>
        void MassMenuEntryDecremented(object sender, EventArgs e)
        {
            // Going below 16 wraps to 128.
            WorldRules.ShipMass -= 4.0f;

            if (WorldRules.ShipMass < 16.0f)
                WorldRules.ShipMass = 128.0f;
        }




        /// <summary>
        /// Event handler for when the power up score menu entry is selected.
        /// </summary>
        void PowerUpScoreMenuEntrySelected(object sender, EventArgs e)
        {
            // Integer range 100 to 1000 in steps of 50.
            WorldRules.PowerUpScore += 50;

            if (WorldRules.PowerUpScore > 1000)
                WorldRules.PowerUpScore = 100;
        }

        /// <summary>
        /// Event handler for when the power up score menu entry is decremented.
        /// </summary>
        void PowerUpScoreMenuEntryDecremented(object sender, EventArgs e)
        {
            // Going below 100 wraps to 1000.
            WorldRules.PowerUpScore -= 50;

            if (WorldRules.PowerUpScore < 100)
                WorldRules.PowerUpScore = 1000;
        }

        /// <summary>
        /// Event handler for when the death penalty menu entry is selected.
        /// </summary>
        void DeathPenaltyMenuEntrySelected(object sender, EventArgs e)
        {
            // The fraction ranges from 0 to 0.75 in steps of 0.05. 0.05 has no exact float form,
            // so repeated steps can drift slightly from the round values shown in the label.
            WorldRules.DeathPointLoss += 0.05f;

            if (WorldRules.DeathPointLoss > 0.75f)
                WorldRules.DeathPointLoss = 0.00f;
        }

        /// <summary>
        /// Event handler for when the death penalty menu entry is decremented.
        /// </summary>
        void DeathPenaltyMenuEntryDecremented(object sender, EventArgs e)
        {
            // Going below 0 wraps to 0.75.
            WorldRules.DeathPointLoss -= 0.05f;

            if (WorldRules.DeathPointLoss < 0.00f)
                WorldRules.DeathPointLoss = 0.75f;
        }




        /// <summary>
        /// Event handler for when the shield max menu entry is selected.
        /// </summary>
        void ShieldMaxMenuEntrySelected(object sender, EventArgs e)
        {
            // Range 20 to 1000 in steps of 20, so the maximum is never below 20.
            WorldRules.ShieldMaximum += 20.0f;

            if (WorldRules.ShieldMaximum > 1000.0f)
                WorldRules.ShieldMaximum = 20.0f;
        }

        /// <summary>
        /// Event handler for when the shield max menu entry is decremented.
        /// </summary>
        void ShieldMaxMenuEntryDecremented(object sender, EventArgs e)
        {
            // Going below 20 wraps to 1000.
            WorldRules.ShieldMaximum -= 20.0f;

            if (WorldRules.ShieldMaximum < 20.0f)
                WorldRules.ShieldMaximum= 1000.0f;
        }

        /// <summary>
        /// Event handler for when the shield regeneration menu entry is selected.
        /// </summary>
        void ShieldRegenMenuEntrySelected(object sender, EventArgs e)
        {
            // Range 0 to 1000 in steps of 25. Zero is allowed here, unlike the shield maximum.
            WorldRules.ShieldRegeneration += 25.0f;

            if (WorldRules.ShieldRegeneration > 1000.0f)
                WorldRules.ShieldRegeneration = 0.0f;
        }

        /// <summary>
        /// Event handler for when the shield regeneration menu entry is decremented.
        /// </summary>
        void ShieldRegenMenuEntryDecremented(object sender, EventArgs e)
        {
            // Going below 0 wraps to 1000.
            WorldRules.ShieldRegeneration -= 25.0f;

            if (WorldRules.ShieldRegeneration < 0.0f)
                WorldRules.ShieldRegeneration = 1000.0f;
        }

        /// <summary>
        /// Event handler for when the shield wait after hit menu entry is selected.
        /// </summary>
        void ShieldWaitMenuEntrySelected(object sender, EventArgs e)
        {
            // The bottom value 0.1 is not on the 0.5 grid, so the up and down paths visit
            // different values. Going up after a wrap gives 0.1, 0.6, up to 9.6, and then 10.1
            // wraps back to 0.1.
            WorldRules.ShieldWaitAfterHit += 0.5f;

            if (WorldRules.ShieldWaitAfterHit > 10.0f)
                WorldRules.ShieldWaitAfterHit = 0.1f;
        }

        /// <summary>
        /// Event handler for when the shield wait after hit menu entry is decremented.
        /// </summary>
        void ShieldWaitMenuEntryDecremented(object sender, EventArgs e)
        {
            // Going down from 10 gives 9.5 down to 0.5. The next step gives 0, which is below 0.1,
            // so it wraps to 10.
            WorldRules.ShieldWaitAfterHit -= 0.5f;

            if (WorldRules.ShieldWaitAfterHit < 0.1f)
                WorldRules.ShieldWaitAfterHit = 10.0f;
        }



        /// <summary>
        /// Event handler for when the laser damage menu entry is selected.
        /// </summary>
        void LaserDamageMenuEntrySelected(object sender, EventArgs e)
        {
            // The bottom value 1 is off the step of 5. Going up after a wrap gives 1, 6, up to 96,
            // and then 101 wraps to 1.
            WorldRules.LaserDamage += 5;

            if (WorldRules.LaserDamage > 100)
                WorldRules.LaserDamage = 1;
        }

        /// <summary>
        /// Event handler for when the laser damage menu entry is decremented.
        /// </summary>
        void LaserDamageMenuEntryDecremented(object sender, EventArgs e)
        {
            // Going down from 100 gives 95 down to 5. The next step gives 0, which is below 1, so
            // it wraps to 100.
            WorldRules.LaserDamage -= 5;

            if (WorldRules.LaserDamage < 1)
                WorldRules.LaserDamage = 100;
        }


        /// <summary>
        /// Event handler for when the laser mass menu entry is selected.
        /// </summary>
        void LaserMassMenuEntrySelected(object sender, EventArgs e)
        {
            // Range 0.1 to 2.0 in steps of 0.1. The float steps are inexact, so values can drift
            // and the ends may not be hit exactly.
            WorldRules.LaserMass += 0.1f;

            if (WorldRules.LaserMass >2.0f)
                WorldRules.LaserMass= 0.1f;
        }

        /// <summary>
        /// Event handler for when the laser mass menu entry is decremented.
        /// </summary>
        void LaserMassMenuEntryDecremented(object sender, EventArgs e)
        {
            // Going below 0.1 wraps to 2.0.
            WorldRules.LaserMass -= 0.1f;

            if (WorldRules.LaserMass < 0.1f)
                WorldRules.LaserMass= 2.0f;
        }



        /// <summary>
        /// Event handler for when the laser speed menu entry is selected.
        /// </summary>
        void LaserSpeedMenuEntrySelected(object sender, EventArgs e)
        {
            // Range 256 to 1024 in steps of 16, which is 48 steps.
            WorldRules.LaserSpeed += 16.0f;

            if (WorldRules.LaserSpeed > 1024.0f)
                WorldRules.LaserSpeed = 256.0f;
        }

        /// <summary>
        /// Event handler for when the laser speed menu entry is decremented.
        /// </summary>
        void LaserSpeedMenuEntryDecremented(object sender, EventArgs e)
        {
            // Going below 256 wraps to 1024.
            WorldRules.LaserSpeed -= 16.0f;

            if (WorldRules.LaserSpeed < 256.0f)
                WorldRules.LaserSpeed = 1024.0f;
        }


        /// <summary>
        /// Event handler for when the kills for bomb menu entry is selected.
        /// </summary>
        void KillsForBombMenuEntrySelected(object sender, EventArgs e)
        {
            // Integer range 75 to 500 in steps of 25.
            WorldRules.BombEnemies += 25;

            if (WorldRules.BombEnemies > 500)
                WorldRules.BombEnemies = 75;
        }

        /// <summary>
        /// Event handler for when the kills for bomb menu entry is decremented.
        /// </summary>
        void KillsForBombMenuEntryDecremented(object sender, EventArgs e)
        {
            // Going below 75 wraps to 500.
            WorldRules.BombEnemies -= 25;

            if (WorldRules.BombEnemies < 75)
                WorldRules.BombEnemies = 500;
        }
    }
}
