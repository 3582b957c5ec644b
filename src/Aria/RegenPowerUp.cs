/*
 * RoyalBlue power-up that scales a touching ship's regenPowerUp by WorldRules.PowerUpRegen, marks
 * a power-up active and starts its timer. Other actors only get the base Touch.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Aria
{
    internal class RegenPowerUp : PowerUp
    {
        #region Initialization

        public RegenPowerUp(World world)
            : base(world)
        {
            color = Color.RoyalBlue;
        }

        #endregion

        #region Touch

        public override bool Touch(Actor target)
        {
            Ship ship = target as Ship;

            if (null != ship)
            {
                // When power-ups do not stack, the ship's current power-up state is cleared before
                // this one is applied.
                if (false == WorldRules.PowerUpStackable)
                    ship.clearPowerUp();

                // The factor is multiplied in, so stacked regen power-ups compound: two with a
                // factor of 2 give four times the starting value.
                ship.regenPowerUp *= WorldRules.PowerUpRegen;
                ship.hasPowerUp = true;
                ship.powerUpTimer = WorldRules.PowerUpActiveTime - (ship.powerUpCount * WorldRules.PowerUpActiveDecrement);
                ship.powerUpCount++;
            }

            return base.Touch(target);
        }

        #endregion
    }
}
