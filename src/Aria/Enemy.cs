/*
 * Base class for enemies that turns a death into score for the killing ship and takes the enemy
 * out of the world only once.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Aria
{
    class Enemy : Actor
    {
        protected bool enemyCollisions;
        public bool Collisions { get { return enemyCollisions; } set { enemyCollisions = value; } }
        public Enemy(World world)
            : base(world)
        {
        }
        /// <summary>
        /// A Ship source is credited directly, and a Projectile source credits its Owner, who also
        /// gains a kill. Score grows by pointValue times the ship's multiplier, so 50 at multiplier
        /// 3 adds 150. The dead flag stops repeat calls from scoring twice.
        /// </summary>
        public void Die(Actor source, int pointValue)
        {
            if (!dead)
            {
                //if killed by a ship, gain points
                Ship ship = source as Ship;
                if (ship == null)
                {
                    //if killed by a projectile, its owner gets the kill
                    var projectile = source as Projectile;
                    if (projectile != null)
                    {
                        ship = projectile.Owner;
                        ship.Kills++;
                    }
                }
                if (ship != null)
                {
                    ship.Score += pointValue * ship.multiplier;
                }

                dead = true;
                world.Enemies.Remove(this);
                world.Actors.Garbage.Add(this);
            }
        }
    }
}
