/*
 * Exercises the game's World directly, stepping Update in fixed 1/60 s steps inside Play.Do, and
 * ends with one full round played through real frames until the results screen appears. WorldRules
 * is static and shared between tests, so NewWorld reloads its defaults and any test that changes
 * the arena shape restores them. Every public float on the shared AudioManager is zeroed so enemy
 * spawning follows only the values a test sets. The checks cover joining, movement, laser kills
 * with a score multiplier, power-ups, wall bounces, spawn points, spawn throttling near the enemy
 * limit and the end of a round.
 */
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Storage;
using Xunit;

namespace Aria.Tests
{
    public class PlayTests
    {
        /// <summary>
        /// Matches the 1/60 s frame that Play.Frame uses.
        /// </summary>
        const float Step = 1 / 60f;

        /// <summary>A round arena at the default rules, with the music analysis silent.</summary>
        static World NewWorld()
        {
            WorldRules.LoadDefaults();
            // The AudioManager outlives each test, so analysis values left by earlier frames or
            // tests would otherwise drive spawning here.
            foreach (FieldInfo field in typeof(AudioManager).GetFields(BindingFlags.Public | BindingFlags.Instance))
                if (field.FieldType == typeof(float))
                    field.SetValue(Play.Audio, 0f);
            // The AudioManager is attached before StartNewGame.
            World world = new World(WorldRules.ArenaRadius);
            world.AudioManager = Play.Audio;
            world.StartNewGame();
            return world;
        }

        static void Run(World world, int frames)
        {
            for (int i = 0; i < frames; i++)
                world.Update(Step);
        }

        [Fact]
        public void ShipJoinsMovesFiresAndALaserKillsForMultipliedPoints() => Play.Do(() =>
        {
            World world = NewWorld();
            Ship ship = world.Ships[0];
            ship.Join();
            Assert.Contains(ship, world.playingShips);
            Assert.False(ship.Dead);
            Vector2 start = ship.Position;
            // With no Y velocity, two steps should move the ship about 200 × 2/60 ≈ 6.7 units
            // right and leave Y exactly as it was.
            ship.Velocity = new Vector2(200, 0);
            Run(world, 2);
            Assert.True(ship.Position.X > start.X);
            Assert.Equal(start.Y, ship.Position.Y);

            // Small life and radius make a quick target 90 units ahead on the laser's +X line; the
            // enemy is added to Enemies by hand because Spawn is not relied on to list it.
            WorldRules.SpazLife = 5;
            WorldRules.SpazRadius = 30;
            EnemySpaz spaz = new EnemySpaz(world);
            spaz.Position = ship.Position + new Vector2(90, 0);
            spaz.Spawn(false);
            world.Enemies.Add(spaz);
            // With a multiplier of 3 the kill must score 3 × SpazPointValue.
            ship.multiplier = 3;
            new LaserWeapon(ship).Fire(Vector2.UnitX, 1);
            Assert.Contains(world.Actors, a => a is LaserProjectile);
            // Up to 60 steps, one second, stopping on the first step in which the enemy is dead.
            for (int i = 0; i < 60 && !spaz.Dead; i++)
                Run(world, 1);
            Assert.True(spaz.Dead);
            Assert.Equal(3 * WorldRules.SpazPointValue, ship.Score);
            Assert.Equal(1, ship.Kills);
            Assert.DoesNotContain(spaz, world.Enemies);
        });

        [Fact]
        public void EnemyDeathThroughAnActorReferenceScoresAndLeavesTheList() => Play.Do(() =>
        {
            World world = NewWorld();
            Ship ship = world.Ships[0];
            ship.Join();
            // Held as Actor so that Die is reached through the base type, yet scoring and removal
            // from Enemies must still happen.
            Actor dart = new EnemyDart(world);
            dart.Spawn(true);
            world.Enemies.Add((Enemy)dart);
            dart.Die(ship);
            Assert.Equal(WorldRules.DartPointValue, ship.Score);
            Assert.Empty(world.Enemies);
        });

        [Fact]
        public void PowerUpChangesTheShipThatTouchesIt() => Play.Do(() =>
        {
            World world = NewWorld();
            Ship ship = world.Ships[0];
            ship.Join();
            PowerUp boost = new AttackPowerUp(world);
            // At 300 units/s, ten steps cover 50 units, more than the 40-unit gap to the power-up.
            boost.Position = ship.Position + new Vector2(40, 0);
            boost.Spawn(false);
            ship.Velocity = new Vector2(300, 0);
            Run(world, 10);
            Assert.True(boost.Dead);
            Assert.Equal(WorldRules.PowerUpAttack, ship.attackPowerUp);
            Assert.True(ship.hasPowerUp);
            Assert.DoesNotContain(boost, world.Actors);
        });

        [Fact]
        public void ShipsBounceOffTheRoundAndSquareWalls() => Play.Do(() =>
        {
            World round = NewWorld();
            Ship ship = round.Ships[0];
            ship.Join();
            // The round wall is at 90% of the arena radius; starting 2 units short of it at 400
            // units/s (about 6.7 per step), the ship reaches the wall in the first step, so it
            // must have reversed and been kept inside by the end.
            float wall = WorldRules.ArenaRadius * 0.9f;
            ship.Position = round.dimensions / 2 + new Vector2(wall - WorldRules.ShipRadius - 2, 0);
            ship.Velocity = new Vector2(400, 0);
            Run(round, 3);
            Assert.True(ship.Velocity.X < 0);
            Assert.True((ship.Position - round.dimensions / 2).Length() + ship.Radius <= wall + 0.01f);

            // Shape 0 builds a rectangular arena whose left wall is 5% of its width in; the
            // defaults are reloaded afterwards because WorldRules is shared.
            WorldRules.ArenaShape = 0;
            World square = new World(new Vector2(WorldRules.ArenaWidth, WorldRules.ArenaHeight));
            square.AudioManager = Play.Audio;
            square.StartNewGame();
            ship = square.Ships[0];
            ship.Join();
            float left = WorldRules.ArenaWidth * 0.05f;
            ship.Position = new Vector2(left + WorldRules.ShipRadius + 2, WorldRules.ArenaHeight / 2);
            ship.Velocity = new Vector2(-400, 0);
            Run(square, 3);
            Assert.True(ship.Velocity.X > 0);
            Assert.True(ship.Position.X - ship.Radius >= left - 0.01f);
            WorldRules.LoadDefaults();
        });

        [Fact]
        public void SpawnPointsKeepClearOfTheWallAndOtherShips() => Play.Do(() =>
        {
            World world = NewWorld();
            Ship first = world.Ships[0];
            first.Join();
            Ship second = world.Ships[1];
            float wall = WorldRules.ArenaRadius * 0.9f;
            // Spawn points are drawn at random, so fifty draws are checked, with a 0.5 tolerance.
            for (int i = 0; i < 50; i++)
            {
                Vector2 point = world.FindSpawnPoint(second);
                // A point must leave two of the new ship's radii between it and the wall.
                Assert.True((point - world.dimensions / 2).Length() + second.Radius * 2 <= wall + 0.5f);
                // A point must stay at least eight radii of the joined ship plus two of the new
                // ship away from the joined ship.
                Assert.True((point - first.Position).Length() >= first.Radius * 8 + second.Radius * 2 - 0.5f);
            }
        });

        [Fact]
        public void SpawningStopsOnlyWhenEveryShipIsDead() => Play.Do(() =>
        {
            World world = NewWorld();
            // Only the fourth ship joins, so a live ship in a slot other than the first must keep
            // spawning going.
            Ship fourth = world.Ships[3];
            fourth.Join();
            // Loud enough that a Mellow spawns on every roll.
            AudioManager audio = Play.Audio;
            // The chained assignment sets all four analysis values to 1.
            audio.currentSum = audio.weightedLow = audio.pastSecondAverage = audio.pastSecondLowAverage = 1;
            audio.waveAmp = 100;
            audio.songTime = 1;
            audio.songDuration = 1;
            world.Update(1);
            Assert.NotEmpty(world.Enemies);
            // A nearly full list damps the same rolls to almost nothing.
            int spawned = world.Enemies.Count, full = world.maxEnemies - 1;
            while (world.Enemies.Count < full)
                world.Enemies.Add(world.Enemies[0]);
            // A fixed seed makes the rolls repeatable, so the count staying at full shows nothing
            // spawned.
            world.random = new System.Random(1);
            world.Update(1);
            Assert.Equal(full, world.Enemies.Count);
            // The padding goes first, then each real enemy is killed from a copy of the list,
            // because dying removes it from Enemies.
            world.Enemies.RemoveRange(spawned, full - spawned);
            foreach (Enemy enemy in world.Enemies.ToArray())
                enemy.Die(world.Actors[0]);
            fourth.Die(world.Actors[0]);
            // With the only joined ship dead, half a second of the same loud music must spawn
            // nothing.
            world.Update(0.5f);
            Assert.Empty(world.Enemies);
        });

        [Fact]
        public void EnemiesSpawnWithTheMusicAndTheRoundEndsWithTheSong() => Play.Do(() =>
        {
            WorldRules.GameMode = 1;
            // The round is played through a real GameplayScreen rather than a bare World.
            WorldRules.device = new StorageDevice();
            GameplayScreen game = new GameplayScreen();
            game.ScreenManager = Play.Screens;
            game.Initialize();
            Play.Screens.AddScreen(game);
            World world = Play.Get<World>(game, "world");
            Ship ship = world.Ships[0];
            // A shield that no enemy can break keeps the score as it is.
            WorldRules.ShieldMaximum = 1e9f;
            ship.Join();
            // 500 points should reach the results screen unchanged, after which the ship's score
            // is reset.
            ship.Score = 500;
            int spawned = 0;
            // At most 600 frames, ten seconds at 60 per second, while spawned keeps the largest
            // enemy count seen.
            for (int i = 0; i < 600 && !(Play.Top is PostGameMenuScreen); i++)
            {
                Play.Frames(1);
                spawned = System.Math.Max(spawned, world.Enemies.Count);
            }
            Assert.True(spawned > 0);
            PostGameMenuScreen results = Assert.IsType<PostGameMenuScreen>(Play.Top);
            Assert.Equal(500f, Play.Get<float[]>(results, "gameScores")[0]);
            Assert.Equal(0, ship.Score);
            // Leaves only the background and main menu for the next test.
            Play.Reset();
        });
    }
}
