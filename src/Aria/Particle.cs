/*
 * A plain value type holding one particle's position, velocity and color.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Aria {
    struct Particle {
        public Vector2 Position;
        public Vector2 Velocity;
        public Color Color;
    }
}
