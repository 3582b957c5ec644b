/*
 * Base for ship weapons: Update counts a cooldown down, and Fire does nothing until it reaches
 * zero. Fire then restarts the cooldown and fans the requested number of projectiles around the
 * aim, leaving subclasses to create a projectile for each direction.
 */
using System;
using Microsoft.Xna.Framework;

namespace Aria
{
    internal abstract class Weapon
    {
        protected Random random;

        protected Ship owner = null;
        protected float timeToNextFire = 0f;
        public float defaultFireDelay = 0f;
        public float fireDelay = 0f;
        protected float spacing = 0.2f;
        protected string fireCueName = string.Empty;

        public Weapon(Ship owner)
        {
            if (null == owner)
            {
                throw new ArgumentNullException("owner");
            }
            this.owner = owner;
            random = new Random();
        }

        public virtual void Update(float elapsedTime)
        {
            if (0f < timeToNextFire)
            {
                // Clamped so the cooldown settles at exactly zero instead of going negative.
                timeToNextFire = MathHelper.Max(timeToNextFire - elapsedTime, 0f);
            }
        }

        public virtual void Fire(Vector2 direction, int numberOfProjectiles)
        {
            // The cooldown resets once per volley, before the loop, so even a call that asks for
            // zero projectiles uses up the shot.
            if (0f < timeToNextFire)
            {
                return;
            }

            //new firing speed
            timeToNextFire = fireDelay;

            //spawn projectiles
            for (int i = 0; i < numberOfProjectiles; ++i)
            {
                // Even-indexed shots turn by a random angle in [0, spacing) radians and odd ones
                // in (-spacing, 0], so a volley spreads to both sides. With spacing 0.2, that is
                // under about 11.5 degrees each way.
                if (i % 2 == 0)
                {
                    CreateProjectiles(Vector2.Transform(direction, Matrix.CreateRotationZ(((float)random.NextDouble() * spacing))));
                }
                else
                {
                    CreateProjectiles(Vector2.Transform(direction, Matrix.CreateRotationZ(((float)random.NextDouble() * -spacing))));
                }
            }
        }

        protected abstract void CreateProjectiles(Vector2 direction);
    }
}
