using System;
using Microsoft.Xna.Framework;

namespace Aria
{
    /// <summary>
    /// A closed outline. Points keeps the shape as built; TransformedPoints is what is drawn.
    /// They start equal, and Transform recomputes the drawn points from the built ones, so
    /// transforms do not add up.
    /// </summary>
    class VectorPolygon
    {
        readonly Vector2[] points;
        readonly Vector2[] transformedPoints;

        public VectorPolygon(Vector2[] points)
        {
            this.points = points;
            transformedPoints = (Vector2[])points.Clone();
        }

        public Vector2[] Points { get { return points; } }
        public Vector2[] TransformedPoints { get { return transformedPoints; } }

        public void Transform(Matrix matrix)
        {
            Vector2.Transform(points, ref matrix, transformedPoints);
        }

        /// <summary>x = sin and y = cos of the angle, rounded to 4 places as World.DrawWalls does.</summary>
        public static VectorPolygon CreateCircle(Vector2 center, float radius, int segments)
        {
            Vector2[] points = new Vector2[segments];
            for (int i = 0; i < segments; i++)
            {
                double angle = MathHelper.TwoPi * i / segments;
                points[i] = center + radius * new Vector2((float)Math.Round(Math.Sin(angle), 4), (float)Math.Round(Math.Cos(angle), 4));
            }
            return new VectorPolygon(points);
        }

        /// <summary>The player's arrow, pointing along +X, about ShipRadius across.</summary>
        public static VectorPolygon CreatePlayer()
        {
            return new VectorPolygon(new Vector2[]
            {
                new Vector2(20, 0), new Vector2(-14, 14), new Vector2(-6, 0), new Vector2(-14, -14)
            });
        }
    }
}
