using System;
using Microsoft.Xna.Framework;

namespace Aria
{
    /// <summary>
    /// Anything that moves and collides in the world. World.MoveWorld moves it by Velocity and
    /// sets Moved and CollidedThisFrame; Update clears both, so every actor moves once a frame.
    /// </summary>
    abstract class Actor
    {
        protected World world;
        protected VectorPolygon polygon;
        protected Color color = Color.White;
        protected float radius;
        protected float mass;
        protected float life;
        protected bool dead;
        protected bool collidable = true;
        protected Vector2 position;
        protected Vector2 velocity;
        Vector2 lastPosition;

        public Actor(World world)
        {
            this.world = world;
        }

        public World World { get { return world; } }
        public Vector2 Position { get { return position; } set { position = value; } }
        public Vector2 Velocity { get { return velocity; } set { velocity = value; } }
        public float Radius { get { return radius; } }
        public float Mass { get { return mass; } }
        public bool Dead { get { return dead; } }
        public bool Collidable { get { return collidable; } }
        public bool CollidedThisFrame { get; set; }
        public bool Moved { get; set; }
        public Color Color { get { return color; } }

        public virtual void Update(float elapsedTime)
        {
            CollidedThisFrame = false;
            Moved = false;
        }

        /// <summary>
        /// Draws the polygon, built around the origin, at the position. With motion blur the
        /// previous frame's position is drawn faded behind it.
        /// </summary>
        public virtual void Draw(float elapsedTime, LineBatch lineBatch)
        {
            if (polygon == null)
                return;
            if (WorldRules.MotionBlur && lastPosition != position)
            {
                polygon.Transform(Matrix.CreateTranslation(lastPosition.X, lastPosition.Y, 0));
                lineBatch.DrawPolygon(polygon, new Color(color.R, color.G, color.B, color.A / 3));
            }
            polygon.Transform(Matrix.CreateTranslation(position.X, position.Y, 0));
            lineBatch.DrawPolygon(polygon, color);
            lastPosition = position;
        }

        /// <summary>Whether this actor takes part in a collision with target.</summary>
        public virtual bool Touch(Actor target)
        {
            return true;
        }

        /// <summary>Life below zero kills.</summary>
        public virtual bool Damage(Actor source, int damageAmount)
        {
            life -= damageAmount;
            if (life < 0)
                Die(source);
            return true;
        }

        public virtual void Die(Actor source)
        {
            if (dead)
                return;
            dead = true;
            world.Actors.Garbage.Add(this);
        }

        /// <summary>
        /// Brings the actor to life in the world, at a free spot when findSpawnPoint is set. An
        /// actor already among the world's actors is not added again; the velocity is kept.
        /// </summary>
        public virtual void Spawn(bool findSpawnPoint)
        {
            if (findSpawnPoint)
                position = world.FindSpawnPoint(this);
            lastPosition = position;
            dead = false;
            if (!world.Actors.Contains(this))
                world.Actors.Add(this);
        }
    }
}
