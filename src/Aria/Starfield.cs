/*
 * Draws a parallax background. Star positions and depth layers are fixed at construction, and
 * Update eases the view toward the last target. Draw then offsets each star by the view's distance
 * from the centre of the bounds, scaled by the star's depth.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Aria
{
    /// <summary>
    /// Stars at three depths scattered over bounds. The view eases toward the target position,
    /// and nearer stars shift more with it, drawn in screen space around the viewport's centre.
    /// </summary>
    class Starfield
    {
        static readonly float[] depths = { 0.2f, 0.4f, 0.7f };
        readonly Vector2[] stars;
        readonly int[] layers;
        readonly Rectangle bounds;
        Vector2 position;
        Vector2 targetPosition;

        public Starfield(int count, Rectangle bounds)
        {
            this.bounds = bounds;
            Random random = new Random();
            stars = new Vector2[count];
            layers = new int[count];
            for (int i = 0; i < count; i++)
            {
                stars[i] = new Vector2(bounds.X + (float)random.NextDouble() * bounds.Width, bounds.Y + (float)random.NextDouble() * bounds.Height);
                layers[i] = random.Next(depths.Length);
            }
        }

        public void SetTargetPosition(Vector2 target)
        {
            targetPosition = target;
        }

        public void Update(float elapsedTime)
        {
            // The gap closes at a rate of twice the elapsed time: a 0.25 s step closes half of it,
            // and any step of 0.5 s or more snaps the view to the target.
            position += (targetPosition - position) * Math.Min(1, elapsedTime * 2);
        }

        /// <summary>Called between the caller's Begin and End.</summary>
        public void Draw(SpriteBatch spriteBatch, Texture2D starTexture)
        {
            Viewport viewport = spriteBatch.GraphicsDevice.Viewport;
            Vector2 centre = new Vector2(viewport.Width, viewport.Height) / 2;
            Vector2 middle = new Vector2(bounds.Center.X, bounds.Center.Y);
            for (int i = 0; i < stars.Length; i++)
            {
                float depth = depths[layers[i]];
                // With the view 100 units right of the centre, a 0.7-depth star moves 70 pixels
                // left and a 0.2-depth star moves 20.
                Vector2 screen = centre + (stars[i] - middle) - (position - middle) * depth;
                if (screen.X < 0 || screen.Y < 0 || screen.X >= viewport.Width || screen.Y >= viewport.Height)
                    continue;
                // Deeper layers are larger and brighter: 1 to 3 pixels across, at 0.5, 0.7 and 1.0
                // of white.
                int size = layers[i] + 1;
                spriteBatch.Draw(starTexture, new Rectangle((int)screen.X, (int)screen.Y, size, size), Color.White * (0.3f + depth));
            }
        }
    }
}
