/*
 * Defines an enemy that chases one ship, picked at random when the enemy is built. It copies its
 * tuning from the Seeker values in WorldRules at that moment, so later changes to those rules do
 * not reach a seeker that already exists. Each Update first sets or adds velocity toward the
 * target, then applies drag, then runs down the safe and fade-in timers before the base update
 * runs. Draw turns fade-in progress into alpha, and Touch ignores all contact while the safe timer
 * is running. Damage and Die lead into the base class's death path, and the death adds a particle
 * burst only once.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Aria
{
	class EnemySeeker : Enemy
	{
		#region Fields

		bool synchronized;

		int pointValue;
		int damageAmount;

		float dragPerSecond;
		float velocityLengthMaximum;
		float accelerationMaximum;

		float safeTimerMaximum;
		/// <summary>
		/// Starts at the fade-in time, so a new seeker cannot touch or hurt anything until it has
		/// fully faded in.
		/// </summary>
		float safeTimer;

		float fadeInTimerMaximum;
		float fadeInTimer;

		bool dieOnTouch;

		Ship targetPlayer;

		static readonly Color[] explosionColors = new Color[] 
		{ 
			Color.PaleGoldenrod,
		};

		#endregion

		#region Properties

		public bool Safe
		{
			get
			{
				return safeTimer > 0f;
			}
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

		#endregion

		#region Initialization

		public EnemySeeker(World world)
			: base(world)
		{
			damageAmount = WorldRules.SeekerDamage;
			dragPerSecond = WorldRules.SeekerDrag;
			pointValue = WorldRules.SeekerPointValue;
			velocityLengthMaximum = WorldRules.SeekerMaximumVelocity;
			accelerationMaximum = WorldRules.SeekerAcceleration;
			radius = WorldRules.SeekerRadius;
			mass = WorldRules.SeekerMass;
			life = WorldRules.SeekerLife;
			color = Color.PaleGoldenrod;
			polygon = VectorPolygon.CreateCircle(Vector2.Zero, radius, 16);
			safeTimer = WorldRules.SeekerFadeIn;
			safeTimerMaximum = WorldRules.SeekerFadeIn;
			fadeInTimer = 0f;
			fadeInTimerMaximum = WorldRules.SeekerFadeIn;
			enemyCollisions = WorldRules.SeekerCollisions;
			synchronized = WorldRules.SeekerSynchronized;
			dieOnTouch = WorldRules.SeekerDieOnTouch;

			// A random index in [0, Count) picks the ship this seeker chases for its whole life.
			targetPlayer = world.playingShips[new Random().Next(this.World.playingShips.Count)];
		}
		#endregion

		#region Update and Draw

		public override void Update(float elapsedTime)
		{
			EnemyBehavior(elapsedTime);
			
			// apply drag
			Velocity -= Velocity * (elapsedTime * dragPerSecond);
			// The drag step above scales velocity by (1 - elapsed * drag): at drag 3 and 1/60 s
			// per frame, velocity loses 5% each frame.
			if (Velocity.LengthSquared() <= 0f)
				Velocity = Vector2.Zero;

			
			if (safeTimer > 0f)
				safeTimer = Math.Max(safeTimer - elapsedTime, 0f);
			if (fadeInTimer < fadeInTimerMaximum)
				fadeInTimer = Math.Min(fadeInTimer + elapsedTime, fadeInTimerMaximum);

			base.Update(elapsedTime);
		}

		public override void Draw(float elapsedTime, LineBatch lineBatch)
		{
			// Alpha rises linearly with fade-in progress: halfway through a 1 s fade gives 255 *
			// 0.5, which becomes byte 127.
			color = new Color(color.R, color.G, color.B, (byte)(255 * fadeInTimer / fadeInTimerMaximum));
			base.Draw(elapsedTime, lineBatch);
		}

		#endregion

		#region Collisions

		public override bool Touch(Actor target)
		{
			if (safeTimer > 0f)
				return false;

			if (!enemyCollisions)
			{
				Enemy e = target as Enemy;
				if (e != null)
					return false;
			}

			Ship s = target as Ship;
			if (s != null)
			{
				s.Damage(this, damageAmount);
				if (dieOnTouch)
					Die(world.Actors[0]);
			}

			return base.Touch(target);
		}

		public override bool Damage(Actor source, int damageAmount)
		{
			life -= damageAmount;
			// The test is strictly less than zero, so a seeker left at exactly 0 life survives.
			if (life < 0f)
			{
				Die(source);
			}
			return true;
		}

		#endregion

		#region Death

		public override void Die(Actor source)
		{
			if (!dead)
			{
				world.ParticleSystems.Add(new ParticleSystem(
										   position,
										   Velocity,
										   16,
										   64f,
										   256f,
										   1f,
										   .05f,
										   explosionColors));

				Die(source, pointValue);
			}
		}
		#endregion

		#region Actions
		public void EnemyBehavior(float elapsedTime)
		{
			
			if (synchronized)
			{
				// Synchronized mode replaces velocity outright, so every seeker in this mode heads
				// straight at its target at the same shared speed, capped at
				// velocityLengthMaximum.
				Velocity = Vector2.Normalize(targetPlayer.Position - position) * Aria.World.seekerVelocity;
				
				if (Velocity.Length() > velocityLengthMaximum)
				{
					Velocity = Vector2.Normalize(Velocity) * velocityLengthMaximum;
				}
			}
			else
			{
				Vector2 direction = Vector2.Normalize(targetPlayer.Position - position);
				// Unsynchronized mode adds to the existing velocity instead, so speed builds over
				// frames until the cap below stops it.
				Velocity += direction * Aria.World.seekerVelocity;
				if (Velocity.Length() > velocityLengthMaximum)
				{
					Velocity = Vector2.Normalize(Velocity) * velocityLengthMaximum;
				}
			}
		}
		#endregion
	}
}
