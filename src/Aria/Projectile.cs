using Microsoft.Xna.Framework;

namespace Aria
{
    /// <summary>
    /// A shot from a ship. It starts at the ship's edge moving at speed along its direction and
    /// dies after duration seconds or on its first touch. It damages what it hits, never the
    /// walls (the WorldActor); it cannot damage ships, but it leeches the damage in points from
    /// another player's ship. Power-ups and its own ship are passed through.
    /// </summary>
    abstract class Projectile : Actor
    {
        protected Ship owner;
        protected float speed;
        protected float duration;
        protected int damageAmount;
        protected bool damageOwner;
        protected bool explodes;
        protected Color[] explosionColors;
        readonly Vector2 direction;
        float age;

        public Projectile(World world, Ship owner, Vector2 direction)
            : base(world)
        {
            this.owner = owner;
            this.direction = direction;
        }

        public Ship Owner { get { return owner; } }

        public override void Spawn(bool findSpawnPoint)
        {
            position = owner.Position + direction * (owner.Radius + radius);
            velocity = direction * speed;
            base.Spawn(findSpawnPoint);
        }

        public override void Update(float elapsedTime)
        {
            age += elapsedTime;
            if (age > duration)
                Die(null);
            base.Update(elapsedTime);
        }

        public override bool Touch(Actor target)
        {
            if (dead || target is PowerUp || (target == owner && !damageOwner))
                return false;
            Ship ship = target as Ship;
            if (ship != null)
            {
                int leeched = System.Math.Min(ship.Score, damageAmount);
                ship.Score -= leeched;
                owner.Score += leeched;
            }
            else if (!(target is WorldActor))
            {
                target.Damage(this, damageAmount);
            }
            Die(target);
            return true;
        }
    }
}
