/*
 * Gold power-up that adds WorldRules.PowerUpMultiplier to any ship that touches it.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Aria
{
    internal class MultiplierPowerUp : PowerUp
    {
        #region Initialization

        public MultiplierPowerUp(World world)
            : base(world)
        {
            color = Color.Gold;
        }

        #endregion

        #region Touch

        public override bool Touch(Actor target)
        {
            Ship ship = target as Ship;

            if (null != ship)
            {
                //increment ships multiplier
                ship.multiplier += WorldRules.PowerUpMultiplier;

                // This only restarts the timer of a power-up that is already active. It never sets
                // hasPowerUp itself.
                if (ship.hasPowerUp)
                {
                    // The duration shrinks by one decrement for each power-up already collected.
                    // For example, active time 10, decrement 2 and count 3 give 4.
                    ship.powerUpTimer = WorldRules.PowerUpActiveTime - (ship.powerUpCount * WorldRules.PowerUpActiveDecrement);
                    ship.powerUpCount++;
                }
            }

            return base.Touch(target);
        }

        #endregion
    }
}
