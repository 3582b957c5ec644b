/*
 * Defines a wandering circular enemy whose stats are copied from WorldRules once, in the
 * constructor, so later rule changes affect only instances built afterwards. Each Update steers
 * through EnemyBehavior, then applies drag, counts the safe timer down and the fade-in timer up,
 * and hands off to the base class. Draw turns fade-in progress into alpha, and Touch ignores all
 * contact until the safe timer runs out, then damages any Ship it meets and can kill itself on
 * that contact. Death spawns one explosion particle system and passes the point value on to the
 * base Die.
 */
using System;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Aria
{
    class EnemyMellow : Enemy
    {
        #region Fields

        /// <summary>
        /// Single-entry palette handed to the explosion particle system in Die.
        /// </summary>
        static readonly Color[] explosionColors = new Color[] 
        {
            Color.Wheat
        };

        /// <summary>
        /// When true, EnemyBehavior resets the speed to World.mellowVelocity every frame; when
        /// false, random pushes build up until the cap is reached.
        /// </summary>
        bool synchronized;

        int pointValue;

        int damageAmount;

        float dragPerSecond;

        float velocityLengthMaximum;
        
        float accelerationMaximum;
        
        float safeTimerMaximum = 0.0f;
        
        float safeTimer = 0.0f;
        
        float fadeInTimerMaximum = 0.0f;
        float fadeInTimer = 0.0f;
        
        bool dieOnTouch;
        /// <summary>
        /// Static, so every instance writes to the same value; it only carries World.mellowVelocity
        /// inside the synchronized branch.
        /// </summary>
        static float velocityMagnitude = 0.0f;
        #endregion
        #region Properties

        public bool Safe
        {
            get { return safeTimer > 0.0f; }
            // Setting true restarts the full safe period; setting false ends it at once.
            set
            {
                if (value)
                {
                    safeTimer = safeTimerMaximum;
                }
                else
                {
                    safeTimer = 0.0f;
                }
            }
        }

        #endregion

        #region Initialization


        /// <summary>
        /// Constructs a new mellow enemy.
        /// </summary>
        public EnemyMellow(World world)
            : base(world)
        {
            damageAmount = WorldRules.MellowDamage;
            dragPerSecond = WorldRules.MellowDrag;
            pointValue = WorldRules.MellowPointValue;

            velocityLengthMaximum = WorldRules.MellowMaximumVelocity;
            accelerationMaximum = WorldRules.MellowAcceleration;
            radius = WorldRules.MellowRadius;
			mass = WorldRules.MellowMass;
            life = WorldRules.MellowLife;
            color = Color.Wheat;
            polygon = VectorPolygon.CreateCircle(Vector2.Zero, radius, 16);

            // The safe and fade-in periods use the same length, so the enemy becomes touchable at
            // the moment it reaches full opacity.
            safeTimer = WorldRules.MellowFadeIn;
            safeTimerMaximum = WorldRules.MellowFadeIn; 
            fadeInTimer = 0.0f;
            fadeInTimerMaximum = WorldRules.MellowFadeIn;

            enemyCollisions = WorldRules.MellowCollisions;
            synchronized = WorldRules.MellowSynchronized;
            dieOnTouch = WorldRules.MellowDieOnTouch;
    
        }

        #endregion

        /// <summary>
        /// Calculate's the enemy's movement and location based on elapsed time.
        /// </summary>
        /// <param name="elapsedTime">The amount of time that has elapsed since the most
        /// recent update.</param>
        public override void Update(float elapsedTime)
        {

            EnemyBehavior(elapsedTime);


            // Drag scales with speed and time; for example, drag 2 over 0.016 s multiplies
            // velocity by 1 - 0.032 = 0.968.
            Velocity -= Velocity * (elapsedTime * dragPerSecond);

            // The velocity should never fall below zero.
            if (Velocity.LengthSquared() <= 0)
            {
                Velocity = Vector2.Zero;
            }

            // Both timers clamp at their ends, so a long frame cannot push them below zero or past
            // the maximum.
            if (safeTimer > 0.0f) { safeTimer = Math.Max(safeTimer - elapsedTime, 0.0f); }
            if (fadeInTimer < fadeInTimerMaximum) { fadeInTimer = Math.Min(fadeInTimer + elapsedTime, fadeInTimerMaximum); }


            // pass the call on to the base class
            base.Update(elapsedTime);
        }

        public override void Draw(float elapsedTime, LineBatch lineBatch)
        {
            // Alpha follows fade-in progress; with a 1.0 s fade, after 0.5 s it is (byte)127.5 =
            // 127, and 255 once the timer is full.
            color = new Color(color.R, color.G, color.B, (byte)(255.0f * (fadeInTimer / fadeInTimerMaximum)));

            base.Draw(elapsedTime, lineBatch);
        }

        public override bool Touch(Actor target)
        {
            // Don't touch during safe period
            if (safeTimer > 0.0f) return false;

            // see if this is collidable
            if (!enemyCollisions)
            {
                // With enemy collisions off, contact with another Enemy is dropped before the base
                // Touch runs.
                Enemy e = target as Enemy;
                if (e != null) return false;
            }

            // see if there's a player to be damaged
            Ship ship = target as Ship;
            if (ship != null)
            {
                ship.Damage(this, damageAmount);
                // Credits world.Actors[0] as the source of this enemy's death.
                if (dieOnTouch) Die(world.Actors[0]);
            }

            return base.Touch(target);
        }

        /// <summary>
        /// Causes this enemy to lose life.
        /// </summary>
        /// <param name="source">The source of the damage.</param>
        /// <param name="damageAmount">The amount of the damage.</param>
        public override bool Damage(Actor source, int damageAmount)
        {
            // Death requires life below zero, so an enemy with life 10 that takes 10 damage is
            // left at 0 and survives.
            life -= damageAmount;
            // see if it's time to die
            if (life < 0)
            {
                Die(source);
            }
            return true;
        }

        /// <summary>
        /// Called when the enemy dies.
        /// </summary>
        /// <param name="source">The actor that killed the enemy.</param>
        public override void Die(Actor source)
        {
            // The dead flag stops a second call from spawning another explosion or awarding points
            // again.
            if (!dead)
            {
                // create a particle system to represent the explosion
                world.ParticleSystems.Add(new ParticleSystem(position, Velocity, 16, 64f, 256f, 1f, 0.05f, explosionColors));
                
                Die(source, pointValue);
            }
        }

        public void EnemyBehavior(float elapsedTime)
        {
           if (synchronized)
           {
                // Adding a random unit vector nudges the heading, then normalising rescales the
                // result to the shared speed, so every synchronized mellow moves at the same
                // speed.
                float angle = (float)(world.random.NextDouble() * 2 * Math.PI);
                Vector2 direction = new Vector2((float)Math.Cos(angle), (float)Math.Sin(angle));
                Velocity += direction;
                velocityMagnitude = World.mellowVelocity;

                Velocity = Vector2.Normalize(Velocity) * velocityMagnitude;

                if (Velocity.Length() > velocityLengthMaximum)
                {
                    Velocity = Vector2.Normalize(Velocity) * velocityLengthMaximum;
                }
            }
           else
           {
               
               // Each frame adds a random push of length World.mellowVelocity, giving a random
               // walk that the clamp below keeps under velocityLengthMaximum.
               float angle = (float)(world.random.NextDouble() * 2 * Math.PI);
               Vector2 selection = new Vector2((float)Math.Cos(angle), (float)Math.Sin(angle));
               Velocity += selection * World.mellowVelocity;

               if (Velocity.Length() > velocityLengthMaximum)
               {
                   Velocity = Vector2.Normalize(Velocity) * velocityLengthMaximum;
               }


            }

        }

        
    }
}
