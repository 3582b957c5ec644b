/*
 * An enemy that moves along one axis at a time toward a ship picked at random when it spawns,
 * switching between horizontal, vertical and standing still as the world's shared direction value
 * changes. Each Update first sets velocity through EnemyBehavior, then applies drag, counts down
 * the safe timer, recomputes speed from how far the world's direction counter has advanced since
 * spawn, rebuilds its circle from the world's current radius and advances the fade-in before
 * calling the base Update. While the safe timer runs, Touch and Damage are ignored, and Draw uses
 * fade-in progress as alpha.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;

namespace Aria
{
    class EnemyBaron : Enemy
    {
        int pointValue;
        int damageAmount;
        float dragPerSecond;
        float velocityLengthMaximum;
        float acceleration;
        float speed;

        float safeTimerMaximum;
        /// <summary>
        /// Starts at the fade-in duration, so a new baron can neither hurt nor be hurt until it has
        /// faded in.
        /// </summary>
        float safeTimer;

        float fadeInTimerMaximum;
        float fadeInTimer;
		
		/// <summary>
		/// Either 0 or 1; it offsets the parity test in EnemyBehavior so barons with different
		/// values take different axes on the same world direction.
		/// </summary>
		int initialDirection;
        /// <summary>
        /// Snapshot of the world's direction counter at spawn, used as the baseline for speed
        /// growth.
        /// </summary>
        int counter;

        bool dieOnTouch;

        Ship targetPlayer;

        public bool Safe
        {
            get { return safeTimer > 0; }
            set
            {
                // Setting true restarts the full safe period rather than adding to what remains.
                if (value) { safeTimer = safeTimerMaximum; }
                else { safeTimer = 0; }
            }
        }

        public EnemyBaron(World world) 
            : base(world)
        {
            speed = WorldRules.BaronInitialSpeed;
            damageAmount = WorldRules.BaronDamage;
            dragPerSecond = WorldRules.BaronDrag;
            pointValue = WorldRules.BaronPointValue;
            velocityLengthMaximum = WorldRules.BaronMaximumVelocity;
            acceleration = WorldRules.BaronAcceleration;

            this.radius = WorldRules.BaronRadius;
            this.mass = WorldRules.BaronMass;
            life = WorldRules.BaronLife;

            this.color = Color.White;
            this.polygon = VectorPolygon.CreateCircle(Vector2.Zero, radius, 16);

            safeTimer = WorldRules.BaronFadeIn;
            safeTimerMaximum = WorldRules.BaronFadeIn;
            fadeInTimer = 0;
            fadeInTimerMaximum = WorldRules.BaronFadeIn;

            enemyCollisions = WorldRules.BaronCollisions;
            dieOnTouch = WorldRules.BaronDieOnTouch;
			
			counter = World.baronDirectionCounter;
			
			if (new Random().NextDouble() > 0.5)
				initialDirection = 1;
			else
				initialDirection = 0;
			
			// The target stays fixed for the baron's lifetime; the world must have at least one
			// playing ship or the indexing fails.
			targetPlayer = world.playingShips[new Random().Next(this.World.playingShips.Count)];
        }

        public override void Update(float elapsedTime)
        {
            EnemyBehavior(elapsedTime);

            // handles drag
            Velocity -= Velocity * (elapsedTime * dragPerSecond);
            if (Velocity.LengthSquared() <= 0)
            {
                Velocity = Vector2.Zero;
            }

            // handles safe countdown
            if (safeTimer > 0)
            {
                safeTimer = Math.Max(safeTimer - elapsedTime, 0);
            }

            // Speed grows linearly with the counter steps since spawn, e.g. acceleration 0.5 after
            // 2 steps gives initial speed * (1 + 0.5 * 2) = twice the initial speed.
            speed = WorldRules.BaronInitialSpeed + WorldRules.BaronInitialSpeed * acceleration * (World.baronDirectionCounter - counter);

            // The radius follows the world's value every frame, so the 16-sided collision and draw
            // polygon is rebuilt to match.
            radius = world.baronRadius;
            this.polygon = VectorPolygon.CreateCircle(Vector2.Zero, radius, 16);

            if (fadeInTimer < fadeInTimerMaximum)
            {
                fadeInTimer = Math.Min(fadeInTimer + elapsedTime, fadeInTimerMaximum);
            }

            base.Update(elapsedTime);
        }

        public override void Draw(float elapsedTime, LineBatch lineBatch)
        {
            // Alpha climbs from 0 to 255 over the fade-in, e.g. halfway through gives 255 * 0.5 =
            // 127.
            this.color = new Color(
                this.color.R,
                this.color.G,
                this.color.B,
                (byte)(255 * fadeInTimer / fadeInTimerMaximum));

            base.Draw(elapsedTime, lineBatch);
        }
        
        static readonly Color[] explosionColors = new Color[]
        {
            Color.White,
            Color.Silver,
            Color.Gray
        };

        public override bool Touch(Actor target)
        {
            if (safeTimer > 0)
            {
                return false;
            }
            if (!enemyCollisions)
            {
                Enemy enemy = target as Enemy;
                if (enemy != null)
                {
                    return false;
                }
            }

            Ship ship = target as Ship;
            if (ship != null)
            {
                ship.Damage(this, damageAmount);
                // The first actor in the world's list is passed as the source of the death.
                if (dieOnTouch) Die(world.Actors[0]);
            }

            return base.Touch(target);
        }

        public override bool Damage(Actor source, int damageAmount)
        {
            if (safeTimer > 0)
            {
                return false;
            }
            this.life -= damageAmount;
            // Only life below zero kills, so reaching exactly zero leaves the baron alive.
            if (life < 0)
            {
                Die(source);
            }

            return true;
        }

        public override void Die(Actor source)
        {
            // The dead check makes the sound and particles happen once even if Die is called
            // again.
            if (!dead)
            {
                world.AudioManager.PlayCue("asteroidTouch");

                // create many smaller explosions
                world.ParticleSystems.Add(new ParticleSystem(
                    this.position, this.Velocity, 64, 64, 512, 3, 0.05f,
                    explosionColors));

                // The base overload takes the point value to award for this kill.
                Die(source, pointValue);
            }
        }
		
        /// <summary>
        /// Overwrites Velocity each frame from the world direction, so speed is never built up by
        /// acceleration over time.
        /// </summary>
        public void EnemyBehavior(float elapsedTime)
        {
            // calcula a direção que a baron deve rumar
			int direction = World.baronDirection;
			
			// calcula se o baron deve andar no eixo leste-oeste ou norte-sul.
			// this.initialDirection gera a diferenciação inicial.
			if ((direction + initialDirection) % 2 == 0)
				this.Velocity = Vector2.Zero;
			else
			{
				// An even sum stops the baron, a sum of 1 moves it horizontally and any other odd
				// sum moves it vertically; e.g. initialDirection 0 with direction 1 goes
				// horizontal, initialDirection 1 with direction 2 gives 3 and goes vertical.
				if (initialDirection + direction == 1)
				{
					// Only the sign of the offset to the target matters; the baron always moves at
					// full speed and never slows to stop on the target's coordinate.
					if (targetPlayer.Position.X > position.X)
						this.Velocity = Vector2.Multiply(Vector2.UnitX,speed);
				    else
				        this.Velocity = Vector2.Multiply(Vector2.UnitX,-speed);
					
				}
				else
				{
					if (targetPlayer.Position.Y > position.Y)
						this.Velocity = Vector2.Multiply(Vector2.UnitY,speed);
				    else
				        this.Velocity = Vector2.Multiply(Vector2.UnitY,-speed);
				}
				
				// The cap matters because speed keeps rising with the direction counter.
				if (this.Velocity.Length() > this.velocityLengthMaximum)
                {
                    this.Velocity = Vector2.Normalize(this.Velocity)*this.velocityLengthMaximum;
                }
				
			}
        }
    }
}
