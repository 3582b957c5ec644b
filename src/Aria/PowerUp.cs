using Microsoft.Xna.Framework;

namespace Aria
{
    /// <summary>
    /// A pick-up: an outer 16-radius ring with a filled 10-radius circle inside. A ship that
    /// touches it takes it (the subclass applies the boost first) and it disappears; anything
    /// else passes through. It has no mass, so the touch pushes nothing.
    /// </summary>
    abstract class PowerUp : Actor
    {
        readonly VectorPolygon inner = VectorPolygon.CreateCircle(Vector2.Zero, 10f, 16);

        public PowerUp(World world)
            : base(world)
        {
            radius = 16f;
            polygon = VectorPolygon.CreateCircle(Vector2.Zero, radius, 32);
        }

        /// <summary>
        /// The touch counts as the ship's collision for this frame, so a ship that spans two
        /// cells cannot take the boost twice.
        /// </summary>
        public override bool Touch(Actor target)
        {
            if (!(target is Ship))
                return false;
            Die(target);
            return true;
        }

        public override bool Damage(Actor source, int damageAmount)
        {
            return false;
        }

        public override void Draw(float elapsedTime, LineBatch lineBatch)
        {
            base.Draw(elapsedTime, lineBatch);
            inner.Transform(Matrix.CreateTranslation(position.X, position.Y, 0));
            lineBatch.DrawPolygon(inner, color, true);
        }
    }
}
