/*
 * Defines an enemy that fades in and, during WorldRules.DartWaitTime seconds, keeps aiming at one
 * randomly picked playing ship. It then accelerates along the last aimed direction up to a speed
 * cap, with drag each frame. All tuning comes from WorldRules at construction. While its safe
 * timer runs it ignores touches; afterwards, touching a ship damages the ship, and a hit taking
 * life below zero explodes the dart and awards points through Enemy.Die.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Aria
{
    class EnemyDart : Enemy
    {
        static readonly Color[] explosionColors = new[]
        { 
            Color.Orange, 
            Color.OrangeRed
        };
        int pointValue;
        int damageAmount;
        float dragPerSecond;
        float velocityLengthMaximum;
        float accelerationMaximum;

        float safeTimerMaximum;
        float safeTimer;
        float fadeInTimerMaximum;
        float fadeInTimer;
        float waitTimer;
        /// <summary>
        /// Unit direction to the target ship, frozen once waitTimer reaches zero.
        /// </summary>
        Vector2 target;
        bool dieOnTouch;
        /// <summary>
        /// Setting true restarts the untouchable period at full length; setting false ends it at
        /// once.
        /// </summary>
        public bool Safe
        {
            get { return safeTimer > 0f; }
            set
            {
                if (value)
                {
                    safeTimer = safeTimerMaximum;
                }
                else
                {
                    safeTimer = 0f;
                }
            }
        }
        Ship targetPlayer;
        public EnemyDart(World world)
            : base(world)
        {
            waitTimer = WorldRules.DartWaitTime;
            damageAmount = WorldRules.DartDamage;
            dragPerSecond = WorldRules.DartDrag;
            pointValue = WorldRules.DartPointValue;
            velocityLengthMaximum = WorldRules.DartMaximumVelocity;
            accelerationMaximum = WorldRules.DartAcceleration;
            radius = WorldRules.DartRadius;
            mass = WorldRules.DartMass;
            life = WorldRules.DartLife;
            color = Color.Orange;
            polygon = VectorPolygon.CreateCircle(Vector2.Zero, radius, 16); 
            // Safe time and fade-in share DartFadeIn, so the dart becomes touchable as it reaches
            // full opacity.
            safeTimer = WorldRules.DartFadeIn;
            safeTimerMaximum = WorldRules.DartFadeIn;
            fadeInTimer = 0f;
            fadeInTimerMaximum = WorldRules.DartFadeIn;
            enemyCollisions = WorldRules.DartCollisions;
            dieOnTouch = WorldRules.DartDieOnTouch;
            targetPlayer = world.playingShips[new Random().Next(World.playingShips.Count)];
        }

        public override void Update(float elapsedTime)
        {
            EnemyBehavior(elapsedTime);
            // Drag removes a share of velocity proportional to elapsed time; drag 2 over 0.016 s
            // cuts speed by 3.2%.
            Velocity -= Velocity * (elapsedTime * dragPerSecond);
            if (Velocity.LengthSquared() <= 0f)
            {
                Velocity = Vector2.Zero;
            }
            if (safeTimer > 0f)
            {
                safeTimer = Math.Max(safeTimer - elapsedTime, 0f);
            }
            if (waitTimer > 0f)
            {
                waitTimer = Math.Max(waitTimer - elapsedTime, 0f);
            }
            if (fadeInTimer < fadeInTimerMaximum)
            {
                fadeInTimer = Math.Min(fadeInTimer + elapsedTime, fadeInTimerMaximum);
            }

            base.Update(elapsedTime);
        }

        public override void Draw(float elapsedTime, LineBatch lineBatch)
        {
            // Alpha follows fade-in progress, so halfway through gives 255*0.5, stored as 127.
            color = new Color(color.R, color.G, color.B, (byte)(255f * fadeInTimer / fadeInTimerMaximum));

            base.Draw(elapsedTime, lineBatch);
        }

        public override bool Touch(Actor target)
        {
            // While safe the dart passes through everything; with enemy collisions off it also
            // passes through other enemies.
            if (safeTimer > 0f)
                return false;
            if (!enemyCollisions)
            {
                var enemy = target as Enemy;
                if (enemy != null)
                    return false;
            }
            var ship = target as Ship;
            if (ship != null)
            {
                ship.Damage(this, damageAmount);
                if (dieOnTouch)
                    Die(world.Actors[0]);
            }
            return base.Touch(target);
        }

        public override bool Damage(Actor source, int damageAmount)
        {
            // Only life below zero kills, so a hit leaving exactly zero keeps the dart alive;
            // Damage reports true either way.
            life -= damageAmount;
            if (life < 0f)
            {
                Die(source);
            }
            return true;
        }

        public override void Die(Actor source)
        {
            // The dead check keeps the sound and explosion from repeating; scoring and removal go
            // to Enemy.Die with this dart's point value.
            if (!dead)
            {
                world.AudioManager.PlayCue("explosionMedium");
                world.ParticleSystems.Add(new ParticleSystem(
                    position, Velocity, 16, 32f, 128f, 1f, 0.05f, explosionColors));
                Die(source, pointValue);
            }
        }

        /// <summary>
        /// While waiting, aim at the target player; afterwards accelerate in that direction
        /// </summary>
        public void EnemyBehavior(float elapsedTime)
        {
            if (waitTimer <= 0f)
            {
                // Acceleration follows the locked unit direction, then speed is clamped: a cap of
                // 300 scales a length of 400 down to 300 without turning.
                Velocity += target * elapsedTime * accelerationMaximum;

                if (Velocity.Length() > velocityLengthMaximum)
                {
                    Velocity = Vector2.Normalize(Velocity) * velocityLengthMaximum;
                }
            }
            else
            {
                target = targetPlayer.Position - Position;
                target.Normalize();
            }
        }
    }
}
