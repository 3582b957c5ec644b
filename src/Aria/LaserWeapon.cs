/*
 * Weapon that fires laser projectiles, using a 0.15-second delay between volleys.
 */
namespace Aria
{
    internal class LaserWeapon : Weapon
    {
        #region Initialization

        public LaserWeapon(Ship owner)
            : base(owner)
        {
            fireDelay = 0.15f;
            defaultFireDelay = 0.15f;
            fireCueName = "laserBlaster";
        }

        #endregion

        #region Projectile Management

        protected override void CreateProjectiles(Microsoft.Xna.Framework.Vector2 direction)
        {
            // One projectile is created for each direction that Weapon.Fire passes in.
            LaserProjectile projectile = new LaserProjectile(owner.World, owner, direction);
            projectile.Spawn(false);
        }

        #endregion
    }
}
