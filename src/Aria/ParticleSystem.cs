using System;
using Microsoft.Xna.Framework;

namespace Aria
{
    /// <summary>
    /// A burst of particles from one point: each flies off in a random direction at a speed
    /// between the two given, carried along by direction, and is drawn as a short line trailing
    /// tailLength seconds of its motion. The colour fades out over life seconds, after which the
    /// system is inactive.
    /// </summary>
    class ParticleSystem
    {
        static readonly Random random = new Random();
        readonly Particle[] particles;
        readonly float life;
        readonly float tailLength;
        float age;

        public ParticleSystem(Vector2 position, Vector2 direction, int count, float minimumVelocity, float maximumVelocity, float life, float tailLength, Color[] colors)
        {
            this.life = life;
            this.tailLength = tailLength;
            particles = new Particle[count];
            for (int i = 0; i < count; i++)
            {
                double angle = random.NextDouble() * MathHelper.TwoPi;
                float speed = minimumVelocity + (float)random.NextDouble() * (maximumVelocity - minimumVelocity);
                particles[i].Position = position;
                particles[i].Velocity = direction + new Vector2((float)Math.Cos(angle), (float)Math.Sin(angle)) * speed;
                particles[i].Color = colors[random.Next(colors.Length)];
            }
        }

        public bool IsActive
        {
            get { return age < life; }
        }

        public void Update(float elapsedTime)
        {
            age += elapsedTime;
            for (int i = 0; i < particles.Length; i++)
                particles[i].Position += particles[i].Velocity * elapsedTime;
        }

        public void Draw(LineBatch lineBatch)
        {
            float fade = MathHelper.Clamp(1 - age / life, 0, 1);
            foreach (Particle p in particles)
                lineBatch.DrawLine(p.Position, p.Position - p.Velocity * tailLength, new Color(p.Color.R, p.Color.G, p.Color.B, (int)(p.Color.A * fade)));
        }
    }
}
