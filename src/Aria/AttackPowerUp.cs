/*
 * Salmon-coloured pickup that multiplies a touching Ship's attack modifier by the rule-set factor
 * and starts its power-up timer; other actors get only the base touch result.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;

namespace Aria
{
    class AttackPowerUp : PowerUp
    {
        public AttackPowerUp(World world)
            : base(world)
        {
            color = Color.Salmon;
        }

        public override bool Touch(Actor target)
        {
            if (target is Ship)
            {
                Ship _ship = target as Ship;

                if(!WorldRules.PowerUpStackable)
                _ship.clearPowerUp();

                _ship.attackPowerUp *= WorldRules.PowerUpAttack;
                _ship.hasPowerUp = true;
                // Each earlier pickup shortens this: the third one gets ActiveTime minus two
                // decrements.
                _ship.powerUpTimer = WorldRules.PowerUpActiveTime - (_ship.powerUpCount * WorldRules.PowerUpActiveDecrement);
                _ship.powerUpCount++;
            }
            return base.Touch(target);
        }
    }
}
