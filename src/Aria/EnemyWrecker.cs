/*
 * Steers the wrecker each update toward the closest living ship in world.playingShips, then
 * applies drag and a speed cap before handing over to the base Update. A fade-in timer is shared
 * by Update, Draw and Touch: it sets the alpha, and the wrecker ignores touches until the timer
 * reaches its maximum. On touching a ship it deals its damage and, when the rule is set, dies.
 * Dying plays a sound, spawns a red burst and passes pointValue to the base Die.
 */
using System;
using Microsoft.Xna.Framework;

namespace Aria
{
    /// <summary>
    /// A heavy red enemy that appears late in a song and ploughs toward the nearest playing
    /// ship. Like the other enemies it fades in, ignores touches until it has, and hurts the
    /// ships it touches.
    /// </summary>
    class EnemyWrecker : Enemy
    {
        static readonly Color[] explosionColors = new[] { Color.Red, Color.DarkRed };
        readonly int pointValue;
        readonly int damageAmount;
        readonly float dragPerSecond;
        readonly float velocityLengthMaximum;
        readonly float accelerationMaximum;
        readonly float fadeInTimerMaximum;
        readonly bool dieOnTouch;
        /// <summary>
        /// Counts up from zero and is clamped to fadeInTimerMaximum in Update, so it never goes
        /// past it.
        /// </summary>
        float fadeInTimer;

        public EnemyWrecker(World world)
            : base(world)
        {
            damageAmount = WorldRules.WreckerDamage;
            pointValue = WorldRules.WreckerPointValue;
            dragPerSecond = WorldRules.WreckerDrag;
            velocityLengthMaximum = WorldRules.WreckerMaximumVelocity;
            accelerationMaximum = WorldRules.WreckerAcceleration;
            fadeInTimerMaximum = WorldRules.WreckerFadeIn;
            radius = WorldRules.WreckerRadius;
            mass = WorldRules.WreckerMass;
            life = WorldRules.WreckerLife;
            enemyCollisions = WorldRules.WreckerCollisions;
            dieOnTouch = WorldRules.WreckerDieOnTouch;
            color = Color.Red;
            polygon = VectorPolygon.CreateCircle(Vector2.Zero, radius, 24);
        }

        public bool Safe
        {
            get { return fadeInTimer < fadeInTimerMaximum; }
        }

        public override void Update(float elapsedTime)
        {
            Ship target = null;
            foreach (Ship ship in world.playingShips)
            {
                // Squared distances rank ships the same as real distances without needing a square
                // root. Dead ships are skipped, and on a tie the earlier ship is kept.
                if (!ship.Dead && (target == null || (ship.Position - Position).LengthSquared() < (target.Position - Position).LengthSquared()))
                    target = ship;
            }
            // Normalizing a zero vector would give NaN, so no thrust is added when the wrecker
            // sits exactly on its target or no living ship remains.
            if (target != null && target.Position != Position)
                Velocity += Vector2.Normalize(target.Position - Position) * accelerationMaximum * elapsedTime;
            // Each frame removes elapsedTime * dragPerSecond of the velocity; for example, a drag
            // of 2 over 0.016 s removes 3.2%.
            Velocity -= Velocity * (elapsedTime * dragPerSecond);
            if (Velocity.Length() > velocityLengthMaximum)
                Velocity = Vector2.Normalize(Velocity) * velocityLengthMaximum;
            fadeInTimer = Math.Min(fadeInTimer + elapsedTime, fadeInTimerMaximum);
            base.Update(elapsedTime);
        }

        public override void Draw(float elapsedTime, LineBatch lineBatch)
        {
            // Alpha is fadeInTimer / fadeInTimerMaximum scaled to 255, so 1 s into a 2 s fade
            // gives 127. A zero fade time means fully opaque instead of a division by zero.
            color = new Color(color.R, color.G, color.B, (byte)(255f * (fadeInTimerMaximum > 0 ? fadeInTimer / fadeInTimerMaximum : 1)));
            base.Draw(elapsedTime, lineBatch);
        }

        public override bool Touch(Actor target)
        {
            // With enemyCollisions off, only other enemies pass through; ships and other actors
            // are still touched.
            if (Safe || (!enemyCollisions && target is Enemy))
                return false;
            Ship ship = target as Ship;
            if (ship != null)
            {
                ship.Damage(this, damageAmount);
                if (dieOnTouch)
                    Die(world.Actors[0]);
            }
            return base.Touch(target);
        }

        public override void Die(Actor source)
        {
            // The dead check stops a second Die call from playing the sound and spawning particles
            // again.
            if (!dead)
            {
                world.AudioManager.PlayCue("explosionMedium");
                world.ParticleSystems.Add(new ParticleSystem(position, Velocity, 32, 32f, 128f, 1.5f, 0.05f, explosionColors));
                Die(source, pointValue);
            }
        }
    }
}
