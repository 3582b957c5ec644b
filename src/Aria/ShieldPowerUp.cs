/*
 * When a ship picks this up, it multiplies the ship's shield ceiling, refills the shield, and then
 * hands on to the base pickup.
 */
using Microsoft.Xna.Framework;

namespace Aria
{
    /// <summary>"Shield Max": raises the ship's shield maximum by PowerUpShield times the base and fills it.</summary>
    class ShieldPowerUp : PowerUp
    {
        public ShieldPowerUp(World world)
            : base(world)
        {
            color = Color.Aquamarine;
        }

        public override bool Touch(Actor target)
        {
            Ship ship = target as Ship;
            if (ship != null)
            {
                if (!WorldRules.PowerUpStackable)
                    ship.clearPowerUp();
                ship.shieldPowerUp += WorldRules.PowerUpShield;
                ship.shield = WorldRules.ShieldMaximum * ship.shieldPowerUp;
                ship.hasPowerUp = true;
                // Each pickup taken before the boost ends shortens the next timer by one
                // decrement. When power-ups are not stackable, the clear above resets the count,
                // so the full time applies.
                ship.powerUpTimer = WorldRules.PowerUpActiveTime - (ship.powerUpCount * WorldRules.PowerUpActiveDecrement);
                ship.powerUpCount++;
            }
            return base.Touch(target);
        }
    }
}
