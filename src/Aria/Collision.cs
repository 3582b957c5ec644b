using System;
using Microsoft.Xna.Framework;

namespace Aria
{
    /// <summary>
    /// Geometry tests for World. A circle-against-wall hit gives the unit normal pointing from
    /// the wall back into the play area and the depth by which the circle overlaps the wall.
    /// </summary>
    static class Collision
    {
        public struct CircleLineCollisionResult
        {
            public bool Collision;
            public Vector2 Normal;
            public float Distance;
        }

        /// <summary>True when segments a-b and c-d cross; point is where.</summary>
        public static bool LineLineIntersect(Vector2 a, Vector2 b, Vector2 c, Vector2 d, out Vector2 point)
        {
            point = Vector2.Zero;
            Vector2 r = b - a;
            Vector2 s = d - c;
            float denominator = r.X * s.Y - r.Y * s.X;
            if (denominator == 0)
                return false;
            float t = ((c.X - a.X) * s.Y - (c.Y - a.Y) * s.X) / denominator;
            float u = ((c.X - a.X) * r.Y - (c.Y - a.Y) * r.X) / denominator;
            if (t < 0 || t > 1 || u < 0 || u > 1)
                return false;
            point = a + t * r;
            return true;
        }

        /// <summary>True when the circle overlaps the segment.</summary>
        public static bool CircleLineCollide(Vector2 center, float radius, Vector2 lineStart, Vector2 lineEnd, ref CircleLineCollisionResult result)
        {
            Vector2 line = lineEnd - lineStart;
            float t = line.LengthSquared() == 0 ? 0 : MathHelper.Clamp(Vector2.Dot(center - lineStart, line) / line.LengthSquared(), 0, 1);
            Vector2 offset = center - (lineStart + t * line);
            float distance = offset.Length();
            result.Collision = distance < radius;
            if (!result.Collision)
                return false;
            result.Normal = distance > 0 ? offset / distance : Vector2.Normalize(new Vector2(-line.Y, line.X));
            result.Distance = radius - distance;
            return true;
        }

        /// <summary>True when the circle reaches outside the arena circle; the normal points to the arena's centre.</summary>
        public static bool CircleInCircleCollide(Vector2 center, float radius, Vector2 arenaCenter, float arenaRadius, ref CircleLineCollisionResult result)
        {
            Vector2 offset = arenaCenter - center;
            float distance = offset.Length();
            result.Collision = distance + radius > arenaRadius;
            if (!result.Collision)
                return false;
            result.Normal = distance > 0 ? offset / distance : Vector2.UnitX;
            result.Distance = distance + radius - arenaRadius;
            return true;
        }

        public static bool CircleCircleIntersect(Vector2 center1, float radius1, Vector2 center2, float radius2)
        {
            return (center1 - center2).Length() < radius1 + radius2;
        }
    }
}
