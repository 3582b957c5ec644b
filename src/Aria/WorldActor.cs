using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Aria
{
    /// <summary>
    /// A type of Actor that represents any object in the game
    /// that is not affected by physics and is static.
    /// </summary>
    class WorldActor : Actor
    {
        /// <summary>
        /// Static scenery; its large mass can make other bodies take most of the response in a
        /// collision.
        /// </summary>
        public WorldActor(World world)
            : base(world)
        {
            this.radius = 0; // all collision determined by PointCloud
            this.mass = 100;
        }
    }
}
