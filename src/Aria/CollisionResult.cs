/*
 * Holds one collision's distance, surface normal and actor; Compare sorts results nearest first.
 */
using System;
using Microsoft.Xna.Framework;

namespace Aria
{
    struct CollisionResult
    {
        public float Distance;
        public Vector2 Normal;
        public Actor Actor;

        public static int Compare(CollisionResult a, CollisionResult b)
        {
            return (a.Distance).CompareTo(b.Distance);
        }
    }
}
