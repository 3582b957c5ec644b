/*
 * A violet power-up that gives a touching ship one more bomb.
 */
using Microsoft.Xna.Framework;

namespace Aria
{
    /// <summary>Adds one bomb to the ship's stock.</summary>
    class BombPowerUp : PowerUp
    {
        public BombPowerUp(World world)
            : base(world)
        {
            color = Color.Violet;
        }

        public override bool Touch(Actor target)
        {
            // Other actors get no bomb, but still reach the base Touch.
            Ship ship = target as Ship;
            if (ship != null)
                ship.bombs++;
            return base.Touch(target);
        }
    }
}
