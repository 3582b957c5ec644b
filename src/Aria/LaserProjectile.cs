using System;
using Microsoft.Xna.Framework;

namespace Aria {
    /// <summary>
    /// Laser shot drawn as a line trailing behind its position. Damage and mass scale with the
    /// owner's attack power-up.
    /// </summary>
    class LaserProjectile : Projectile {
        /// <summary>
        /// Percent of velocity used to calculate line length.
        /// </summary>
        const float lineLengthVelocityPercent = 0.01f;

        /// <summary>
        /// Constructs a new projectile.
        /// </summary>
        /// <param name="world">World the projectile lives in.</param>
        /// <param name="owner">Owner of the projectile.</param>
        /// <param name="direction">Direction the projectile moves.</param>
        public LaserProjectile(World world, Ship owner, Vector2 direction)
            : base(world, owner, direction) {
            radius = 0.5f;
            speed = WorldRules.LaserSpeed;
            duration = 5.0f;
            // The cast truncates, e.g. 10 × 1.25 = 12.5 gives 12.
            damageAmount = (int)(WorldRules.LaserDamage * owner.attackPowerUp);
            damageOwner = false;
            mass = WorldRules.LaserMass * owner.attackPowerUp;
            explodes = false;

            // The hit burst uses the owner's colour at half alpha (128).
            explosionColors = new Microsoft.Xna.Framework.Color[] { new Microsoft.Xna.Framework.Color(owner.Color.R, owner.Color.G, owner.Color.B, (byte)128) };
        }

        /// <summary>
        /// Draw the laser projectile.
        /// </summary>
        /// <param name="elapsedTime">amount of time elapsed since last update</param>
        public override void Draw(float elapsedTime, LineBatch lineBatch) {
            if (lineBatch == null) {
                throw new ArgumentNullException("lineBatch");
            }

            // Refreshed each draw so the line follows any change to the owner's colour.
            color = owner.Color;

            // Trail length is 1% of velocity, e.g. a speed of 500 gives a 5-unit line.
            lineBatch.DrawLine(position, position - velocity * lineLengthVelocityPercent, color);
        }

        /// <summary>
        /// Determines if this projectile touches another actor.
        /// </summary>
        /// <param name="target">target actor</param>
        /// <returns>true if touches, false otherwise</returns>
        public override bool Touch(Actor target) {
            // Bursts are added only when the base touch succeeds. A ship hit gets 8 and 0.75 where
            // any other target gets 4 and 0.05.
            if (base.Touch(target)) {
                if (target is Ship) {
                    world.ParticleSystems.Add(new ParticleSystem(position, Vector2.Zero, 8, 32, 64, 1.0f, 0.75f, explosionColors));
                }
                else {
                    world.ParticleSystems.Add(new ParticleSystem(position, Vector2.Zero, 4, 32, 64, 1.0f, 0.05f, explosionColors));
                }

                return true;
            }

            return false;
        }
    }
}
