using System;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Aria
{
    /// <summary>
    /// Wandering enemy that moves at the world-wide spaz speed. It stays harmless and transparent
    /// while fading in, and bursts into yellow particles when it dies.
    /// </summary>
    class EnemySpaz : Enemy
    {
        #region Fields

        int pointValue;

        int damageAmount;

        float dragPerSecond;

        float velocityLengthMaximum;

        float safeTimerMaximum = 0.0f;
        
        float safeTimer = 0.0f;

        float fadeInTimerMaximum = 0.0f;
        float fadeInTimer = 0.0f;

        bool dieOnTouch;
        
        #endregion
        #region Properties

        /// <summary>
        /// Setting true restarts the full safe period but leaves the fade-in alone, so an enemy
        /// made safe again can be fully opaque yet harmless.
        /// </summary>
        public bool Safe
        {
            get { return safeTimer > 0.0f; }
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

        static readonly Color[] explosionColors = new Color[] 
        {
            Color.Yellow
        };


        /// <summary>
        /// Constructs a new spaz enemy.
        /// </summary>
        public EnemySpaz(World world)
            : base(world)
        {
            // Rules are copied once here, so later WorldRules changes only reach enemies created
            // afterwards.
            damageAmount = WorldRules.SpazDamage;
            dragPerSecond = WorldRules.SpazDrag;
            pointValue = WorldRules.SpazPointValue;

            velocityLengthMaximum = WorldRules.SpazMaximumVelocity;
      
            radius = WorldRules.SpazRadius;
			mass = WorldRules.SpazMass;
            life = WorldRules.SpazLife;
            color = Color.Yellow;
            polygon = VectorPolygon.CreateCircle(Vector2.Zero, radius, 16);

            // The safe period and the fade-in share one duration, so the enemy becomes harmful
            // just as it reaches full opacity.
            safeTimer = WorldRules.SpazFadeIn; 
            safeTimerMaximum = WorldRules.SpazFadeIn; 
            fadeInTimer = 0.0f;
            fadeInTimerMaximum = WorldRules.SpazFadeIn;

            enemyCollisions = WorldRules.SpazCollisions;
            dieOnTouch = WorldRules.SpazDieOnTouch;  

            // Random starting heading in [0, 2π) at the current world.spazVelocity.
            float angle = (float)(world.random.NextDouble() * 2 * Math.PI);
            Vector2 direction = new Vector2((float)Math.Cos(angle), (float)Math.Sin(angle));

            Velocity = direction * world.spazVelocity;
        }

        #endregion

        /// <summary>
        /// Calculate's the enemy's movement and location based on elapsed time.
        /// </summary>
        /// <param name="elapsedTime">The amount of time that has elapsed since the most
        /// recent update.</param>
        public override void Update(float elapsedTime)
        {
      
            
            // Behavior sets the speed before drag is applied, so the base update moves slower than
            // world.spazVelocity. Speed 200, drag 2 and a 0.016 s step give 200 × (1 − 0.032) =
            // 193.6.
            EnemyBehavior(elapsedTime);


            Velocity -= Velocity * (elapsedTime * dragPerSecond);

            if (Velocity.LengthSquared() <= 0) {
                Velocity = Vector2.Zero;
            }

            if (safeTimer > 0.0f) { safeTimer = Math.Max(safeTimer - elapsedTime, 0.0f); }
            if (fadeInTimer < fadeInTimerMaximum) { fadeInTimer = Math.Min(fadeInTimer + elapsedTime, fadeInTimerMaximum); }


            // pass the call on to the base class
            base.Update(elapsedTime);
        }

        public override void Draw(float elapsedTime, LineBatch lineBatch)
        {
            // Alpha follows fade-in progress. At 0.5 s into a 2 s fade, 255 × 0.25 = 63.75, which
            // is stored as 63.
            color = new Color( color.R, color.G, color.B, (byte)(255.0f *(fadeInTimer / fadeInTimerMaximum)));

            base.Draw(elapsedTime, lineBatch);
        }

        public override bool Touch(Actor target)
        {
            // Don't touch during safe period
            if (safeTimer > 0.0f) return false;

            // see if this is collidable
            if (!enemyCollisions)
            {
                Enemy e = target as Enemy;
                if (e != null) return false;
            }

            // see if there's a player to be damaged
            Ship ship = target as Ship;
            if (ship != null)
            {
                ship.Damage(this, damageAmount);
                // Dying on touch credits the kill to world.Actors[0], not to the ship that was
                // hit.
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
            // Death needs life below zero, so exactly zero leaves the enemy alive. The hit is
            // always reported as taken.
            life-= damageAmount;
            // see if it's time to die
            if (life <0)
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
            // Only a live enemy explodes, so calls made after dead is set add no sound, particles
            // or points.
            if (!dead)
            {
                // Play death sound
                world.AudioManager.PlayCue("explosionMedium");

                // create a particle system to represent the explosion
                world.ParticleSystems.Add(new ParticleSystem(position, Velocity, 16, 16f, 64f, 3f, 0.05f, explosionColors));

                Die(source, pointValue);
            }
        }

        public void EnemyBehavior(float elapsedTime)
        {
            
            // When the world flags a direction change, every spaz picks its own new random
            // heading. Otherwise it keeps its heading and is rescaled to the current world speed.
            if (world.spazDirectionChange)
            {
            // set the velocity of the enemy				
			double angle = world.random.NextDouble()*2*Math.PI;
			Vector2 selection = new Vector2((float)Math.Cos(angle),(float)Math.Sin(angle));
            Velocity = selection*world.spazVelocity;

            }
            else
            {
                // The length check skips a stopped enemy, because a zero vector has no direction
                // to normalize.
                if (Velocity.Length() != 0.0f) Velocity = Vector2.Normalize(Velocity) * world.spazVelocity;
               
            }
            // The cap applies after either branch, so a world.spazVelocity above the maximum is
            // clipped to velocityLengthMaximum.
            if (Velocity.Length() > velocityLengthMaximum)
            {
                Velocity = Vector2.Normalize(Velocity) * velocityLengthMaximum;
            }
        }

        
    }
}
