/*
 * Holds the game arena and runs its per-frame simulation: four ships, the enemy list, actor and
 * particle collections, either four straight walls or a circular boundary, a starfield, and a
 * uniform grid of cells used to narrow collision checks. StartNewGame builds the walls, refills
 * the actors with a WorldActor followed by the four ships, and creates the cell grid; it has to
 * run before Update, because MoveWorld walks that grid. Each Update refreshes audio-driven enemy
 * state, updates the actors, moves and collides them through the grid, updates particles, points
 * the starfield at the playing ships, and rolls audio-weighted chances for power-ups and enemies.
 * Dead actors are collected only at the end of Update. The audioManager field is read by Update,
 * SpawnEnemies, WorldEnemyUpdate and DrawWalls, so it must be assigned before any of them runs.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Aria;

namespace Aria
{
    /// <summary>
    /// Represents the boundaries of the physical and logical game
    /// space as well as the global spatial rules which the game
    /// adheres to.
    /// </summary>
    class World
    {        


        #region Fields

        /// <summary>
        /// Side length of each square grid cell in world units; for example, a 1000x800 world gets
        /// 8 rows of 10 cells. FindSpawnPoint also uses this constant as its number of attempts.
        /// </summary>
        private const int CELL_SIZE = 100;

            /// <summary>
            /// Full size of the world; the radius constructor sets it to the circle's diameter in
            /// both axes.
            /// </summary>
            public Vector2 dimensions;
        /// <summary>
        /// Inner 90% of the world, inset 5% on each side; a 1000x800 world gives (50, 40, 900,
        /// 720). The walls and spawn bounds are built from this rectangle.
        /// </summary>
        private Rectangle safeDimensions;

        /// <summary>
        /// Set only by the radius constructor, to 90% of the radius; otherwise it keeps its default
        /// of zero. The circular branches of DrawWalls, MoveWorld and FindSpawnPoint read it.
        /// </summary>
        private float arenaRadius;

        private const int starCount = 2048;
        /// <summary>
        /// The starfield rectangle extends this far past every edge of the world.
        /// </summary>
        private const int starfieldBuffer = 512;

        /// <summary>
        /// Both delays start at WorldRules.MinPowerUpTimer; the first is loaded when a game starts,
        /// the second after every power-up roll that succeeds.
        /// </summary>
        private float initialPowerUpDelay = WorldRules.MinPowerUpTimer;
        private float powerUpDelay = WorldRules.MinPowerUpTimer;

        /// <summary>
        /// Counts down to zero in Update, and a power-up can only be rolled once it reaches zero.
        /// </summary>
        public float powerUpTimer;

        /// <summary>
        /// Stops SpawnEnemies from being called once enemies.Count reaches it, and scales most
        /// spawn chances through (1 - count / maxEnemies).
        /// </summary>
        public int maxEnemies = WorldRules.MaxEnemies;

        /// <summary>
        /// Shared by SpawnPowerUp, SpawnEnemies and FindSpawnPoint.
        /// </summary>
        public Random random = new Random();

        /// <summary>
        /// Reused buffer: Collide fills it for one actor, and MoveAndCollide then sorts and walks
        /// it.
        /// </summary>
        private List<CollisionResult> collisionResults = new List<CollisionResult>();

        public List<Ship> playingShips = new List<Ship>();
       
        /// <summary>
        /// Source of every audio value that drives spawning, enemy motion and the wave in the
        /// walls.
        /// </summary>
        public AudioManager audioManager;

        /// <summary>
        /// Jagged grid indexed [row][column], that is [Y / CELL_SIZE][X / CELL_SIZE]. StartNewGame
        /// creates it, and MoveWorld refills it every frame with the actors that overlap each cell.
        /// </summary>
        private Cell[][] cells;

        #endregion

        #region Properties

        public AudioManager AudioManager
        {
            get { return audioManager; }
            set { audioManager = value; }
        }

        /// <summary>
        /// One ship per PlayerIndex, created once in the constructor and re-added to actors at each
        /// new game.
        /// </summary>
        private Ship[] ships;

        /// <summary>
        /// Enemies added by SpawnEnemies; its Count is checked against maxEnemies to throttle
        /// spawning.
        /// </summary>
        private List<Enemy> enemies;

        /// <summary>
        /// Four wall segments stored as consecutive point pairs: points 0-1, 2-3, 4-5 and 6-7.
        /// </summary>
        private Vector2[] walls;

        private Starfield starfield;

        /// <summary>
        /// Everything that updates, moves and collides each frame; removals are deferred until
        /// Collect is called.
        /// </summary>
        private CollectCollection<Actor> actors;
        private CollectCollection<ParticleSystem> particleSystems;
      
        public Starfield Starfield
        {
            get { return starfield; }
        }

        public Vector2 Dimensions
        {
            get { return dimensions; }
        }

        public Ship[] Ships
        {
            get { return ships; }
        }

        public List<Enemy> Enemies
        {
            get { return enemies; }
        }

        public CollectCollection<Actor> Actors
        {
            get { return actors; }
        }

        public CollectCollection<ParticleSystem> ParticleSystems
        {
            get { return particleSystems; }
        }

        #endregion

        #region Initialization

        /// <summary>
        /// Rectangular setup: the world takes the given size and arenaRadius stays zero.
        /// </summary>
        public World(Vector2 dimensions)
        {
            this.dimensions = dimensions;

            safeDimensions = new Rectangle((int)(dimensions.X * .05f), (int)(dimensions.Y * .05f),
                (int)(dimensions.X * .9f), (int)(dimensions.Y * .9f));

            // The four ships exist for the whole life of the World; StartNewGame reuses these same
            // instances.
            ships = new Ship[4];
            ships[0] = new Ship(this, PlayerIndex.One);
            ships[1] = new Ship(this, PlayerIndex.Two);
            ships[2] = new Ship(this, PlayerIndex.Three);
            ships[3] = new Ship(this, PlayerIndex.Four);
            enemies = new List<Enemy>(maxEnemies);
                       
            // For a 1000x800 world the star area is (-512, -512, 2024, 1824), so stars cover the
            // buffer around the world as well.
            starfield = new Starfield(starCount, new Rectangle(-starfieldBuffer, -starfieldBuffer, (int)this.dimensions.X + 2 * starfieldBuffer,
                    (int)this.dimensions.Y + 2 * starfieldBuffer));

            actors = new CollectCollection<Actor>(this);
            particleSystems = new CollectCollection<ParticleSystem>(this);
        }

        /// <summary>
        /// Circular setup: the world is the bounding square of the circle. With radius 500,
        /// dimensions are 1000x1000, the safe rectangle is (50, 50, 900, 900) and arenaRadius is
        /// 450, so the arena circle just touches the edges of the safe rectangle.
        /// </summary>
        public World(float radius)
        {
            dimensions = new Vector2(radius*2, radius*2);

            safeDimensions = new Rectangle((int)(dimensions.X * .05f), (int)(dimensions.Y * .05f),
                (int)(dimensions.X * .9f), (int)(dimensions.Y * .9f));

            arenaRadius = radius * .9f;

            ships = new Ship[4];
            ships[0] = new Ship(this, PlayerIndex.One);
            ships[1] = new Ship(this, PlayerIndex.Two);
            ships[2] = new Ship(this, PlayerIndex.Three);
            ships[3] = new Ship(this, PlayerIndex.Four);
            enemies = new List<Enemy>(maxEnemies);

            starfield = new Starfield(starCount, new Rectangle(-starfieldBuffer, -starfieldBuffer, (int)dimensions.X + 2 * starfieldBuffer,
                    (int)dimensions.Y + 2 * starfieldBuffer));
                       
            actors = new CollectCollection<Actor>(this);
            particleSystems = new CollectCollection<ParticleSystem>(this);

        }

        #endregion

        #region Logic Update

        /// <summary>
        /// StartNewGame generates walls, creates a new actor0 that will update walls is
        /// a power is activated, adds ships to actors, creates a cell grid to be used for
        /// sector-partitioning for collision, and sets a few power up related things.
        /// </summary>
        public void StartNewGame()
        {
            // Walls are rebuilt from safeDimensions, which never changes after construction.
            CreateWalls();

            // The WorldActor is added first, and later code passes actors[0] to Touch and Die when
            // walls or the edge of the grid kill an actor.
            actors.Clear();
            WorldActor worldActor = new WorldActor(this);
            actors.Add(worldActor);
            for (int i = 0; i < ships.Length; i++)
                actors.Add(ships[i]);

            // Row count is the ceiling of height / CELL_SIZE; with a height of 850 that is 9 rows.
            // The loop test ii * 100 < 850 stops after index 8, so every allocated row gets
            // filled.
            cells = new Cell[(int)Math.Ceiling(dimensions.Y / CELL_SIZE)][];
            for (int ii = 0; ii * CELL_SIZE < dimensions.Y; ii++)
            {
                cells[ii] = new Cell[(int)Math.Ceiling(dimensions.X / CELL_SIZE)];
                for (int jj = 0; jj * CELL_SIZE < dimensions.X; jj++)
                {
                    // Each cell covers CELL_SIZE x CELL_SIZE starting at its grid corner, so the
                    // last row or column can extend past the world edge.
                    cells[ii][jj] = new Cell(new Vector2(jj * CELL_SIZE, ii * CELL_SIZE), CELL_SIZE, CELL_SIZE);
                }
            }

            // The countdown restarts from the initial delay, which keeps power-ups from appearing
            // right at the start of a game.
            powerUpTimer = initialPowerUpDelay;

            // The starfield aims at the world centre until Update retargets it at the playing
            // ships.
            starfield.SetTargetPosition(dimensions * .5f);
        }

        /// <summary>
        /// CreateWalls generates the walls of the world using the dimensions of
        /// the world.
        /// </summary>
        private void CreateWalls()
        {
            // Eight points make four segments, in the pairs that DrawWalls, MoveWorld and
            // FindSpawnPoint walk.
            walls = new Vector2[8];

            // Left wall, from top to bottom.
            walls[0] = new Vector2(safeDimensions.X, safeDimensions.Y);
            walls[1] = new Vector2(safeDimensions.X, safeDimensions.Y + safeDimensions.Height);

            // Right wall, from top to bottom.
            walls[2] = new Vector2(safeDimensions.X + safeDimensions.Width, safeDimensions.Y);
            walls[3] = new Vector2(safeDimensions.X + safeDimensions.Width, safeDimensions.Y + safeDimensions.Height);

            // Top wall, from left to right.
            walls[4] = new Vector2(safeDimensions.X, safeDimensions.Y);
            walls[5] = new Vector2(safeDimensions.X + safeDimensions.Width, safeDimensions.Y);

            // Bottom wall, from left to right. Every wall runs left to right or top to bottom, so
            // DrawWalls' x and y differences are never negative.
            walls[6] = new Vector2(safeDimensions.X, safeDimensions.Y + safeDimensions.Height);
            walls[7] = new Vector2(safeDimensions.X + safeDimensions.Width, safeDimensions.Y + safeDimensions.Height);
        }

        /// <summary>
        /// SpawnPowerUp creates a powerup, gives it a random kind, and spawms
        /// it using Spawn()
        /// </summary>
        private void SpawnPowerUp()
        {
            // At most one power-up exists at a time: if any actor is already a PowerUp, the method
            // returns without creating another.
            for (int i = 0; i < actors.Count; i++)
            {
                if (actors[i] is PowerUp)
                    return;
            }

            PowerUp powerUp = null;

            // Next(5) returns 0 to 4, so each of the five kinds is equally likely and powerUp is
            // always assigned before Spawn is called.
            switch (random.Next(5))
            {
                case 0:    powerUp = new AttackPowerUp(this); break;
                case 1: powerUp = new MultiplierPowerUp(this); break;
                case 2:     powerUp = new RegenPowerUp(this); break;
                case 3:    powerUp = new ShieldPowerUp(this); break;
                case 4:      powerUp = new BombPowerUp(this); break;
            }

            powerUp.Spawn(true);
        }

        /// <summary>
        /// SpawnEnemies cycles through every available enemy type, basing 
        /// its weights around the averages of the song to spawn random enemies
        /// that match the songs beat. Also spawns enemies based on how many players
        /// are playing. Spawn now allows for random spawn placement, in accordance with
        /// arena shape
        /// </summary>
        /// <param name="elapsedTime">Time since last Update() call.</param>
        /// <param name="playingPlayers">Number of players currently playing</param>
        private void SpawnEnemies(float elapsedTime, int playingPlayers)
        {
            // Each enemy type makes its own independent roll against NextDouble, so one call can
            // spawn several enemies, and a chance of zero or below never succeeds. Every chance is
            // multiplied by elapsedTime, which makes it a rate per second. Most also include (1 -
            // count / max); for example, 30 of 40 enemies gives 0.25, and raising that factor to a
            // power damps a type harder. Song progress, songTime / songDuration, runs from 0 to 1
            // and raises the chances as the song goes on.
            Enemy enemy;

            //Base 4 enemy type

            if (random.NextDouble() < 
                (((audioManager.weightedHigh - audioManager.pastSecondHighAverage) + (audioManager.weightedHigh - audioManager.averageHigh)) * 
                audioManager.averageHigh * audioManager.pastSecondHighAverage) / audioManager.currentSum * audioManager.waveAmp * .6f *
                WorldRules.DartSpawn * elapsedTime * Math.Sqrt(audioManager.songTime / audioManager.songDuration) * 
                (1 - ((float)enemies.Count / maxEnemies)) * Math.Sqrt(playingPlayers))
            {
                // The dart chance grows when weightedHigh is above both the past-second average
                // and the overall average of the high band, so darts follow rising high
                // frequencies. There is no song-time gate.
                enemy = new EnemyDart(this);
                enemy.Spawn(true);
                enemies.Add(enemy);
            }

            // Spaz enemies can only appear after 10 seconds of song time. Their chance rises when
            // the current amplitude and weightedLow exceed the amplitude and low-band averages.
            if (audioManager.songTime > 10f)
            {
                if (random.NextDouble() < audioManager.waveAmp * audioManager.waveAmp * audioManager.weightedLow /
                    (audioManager.averageAmp * audioManager.pastSecondAmpAverage * audioManager.pastSecondLowAverage) *
                    2.5f * WorldRules.SpazSpawn * elapsedTime * (audioManager.songTime / audioManager.songDuration) * (1 - ((float)enemies.Count / maxEnemies)) * Math.Sqrt(playingPlayers))
                {
                    enemy = new EnemySpaz(this);
                    enemy.Spawn(true);
                    enemies.Add(enemy);
                }
            }

            //Base 4 enemy type

            if (audioManager.songTime > 30f)
            {
                // Wreckers can only appear after 30 seconds. The product d * |d|, where d is
                // weightedLow minus its past-second average, keeps the sign of d, so the chance is
                // negative, and the spawn impossible, whenever the low band is falling. This
                // chance has no enemy-count factor.
                double wreckerChance = (audioManager.weightedLow - audioManager.pastSecondLowAverage) * (Math.Abs(audioManager.weightedLow - audioManager.pastSecondLowAverage)) * (audioManager.weightedLow * audioManager.weightedLow * audioManager.weightedLow * audioManager.weightedLow) /
                    (audioManager.currentSum * audioManager.currentSum) * audioManager.waveAmp * .6f *
                    WorldRules.WreckerSpawn * elapsedTime * Math.Sqrt(audioManager.songTime / audioManager.songDuration) * Math.Sqrt(playingPlayers);

                // A single roll against the chance computed above; at most one wrecker per call.
                if (random.NextDouble() < wreckerChance)
                    {
                        enemy = new EnemyWrecker(this);
                        enemy.Spawn(true);
                        enemies.Add(enemy);
                    }
            }

            //Base 4 enemy type

            if (audioManager.songTime > 3f)
            {

                // Barons can only appear after 3 seconds, and only while averageSum is above the
                // past-second average. The count factor is raised to the fifth power, so 30 of 40
                // enemies gives 0.25^5, about 0.001. The chance scales linearly with
                // playingPlayers instead of by its square root.
                if (random.NextDouble() <
                    (audioManager.averageSum - audioManager.pastSecondAverage) * audioManager.waveAmp * audioManager.waveAmp * .8f * WorldRules.BaronSpawn *
                    elapsedTime * (audioManager.songTime / audioManager.songDuration) * (1- ((float)enemies.Count / maxEnemies)) * (1- ((float)enemies.Count / maxEnemies)) *
                    (1- ((float)enemies.Count / maxEnemies)) * (1- ((float)enemies.Count / maxEnemies)) * (1- ((float)enemies.Count / maxEnemies)) * playingPlayers)
                {
                    enemy = new EnemyBaron(this);
                    enemy.Spawn(true);
                    enemies.Add(enemy);
                }
            }

            // Mellows have no time gate and a squared count factor, so they keep appearing from
            // the start of the song while the enemy list fills.
            if (random.NextDouble() <
                audioManager.currentSum * audioManager.weightedLow * audioManager.weightedLow / (audioManager.pastSecondAverage * audioManager.pastSecondLowAverage) * audioManager.waveAmp *
                1.5f * WorldRules.MellowSpawn * elapsedTime * (1 - ((float)enemies.Count / maxEnemies)) * (1 - ((float)enemies.Count / maxEnemies)) * Math.Sqrt(audioManager.songTime / audioManager.songDuration) * Math.Sqrt(playingPlayers))
            {
                enemy = new EnemyMellow(this);
                enemy.Spawn(true);
                enemies.Add(enemy);
            }

            //Base 4 enemy type

            if (random.NextDouble() < 
                audioManager.currentSum * audioManager.weightedLow * audioManager.weightedLow / (audioManager.pastSecondAverage * audioManager.pastSecondLowAverage) * audioManager.waveAmp *
                .8f * WorldRules.SeekerSpawn * elapsedTime * (audioManager.songTime / audioManager.songDuration) * (audioManager.songTime / audioManager.songDuration) *
                (1 - ((float)enemies.Count / maxEnemies)) * (1 - ((float)enemies.Count / maxEnemies)) * (1 - ((float)enemies.Count / maxEnemies)) * Math.Sqrt(playingPlayers))
            {
                // Seekers use squared song progress and a cubed count factor, so they are rare
                // early in the song and when enemies are numerous.
                enemy = new EnemySeeker(this);
                enemy.Spawn(true);
                enemies.Add(enemy);
            }
        }

        /// <summary>
        /// Update cycles through all actors in the world, updates all particle systems, and moves world objects using those
        /// values. It then tells the starfield to move its target, randomly spawns enemies, and removes an enemy if
        /// necessary.
        /// </summary>
        /// <param name="elapsedTime">Time since last Update() call.</param>
        public void Update(float elapsedTime)
        {
            // Shared enemy velocities and timers are refreshed before any actor updates, so
            // enemies read this frame's values.
            WorldEnemyUpdate(elapsedTime);

            // Actors update first; MoveWorld then applies their velocities and resolves
            // collisions.
            for (int i = 0; i < actors.Count; i++)
            {
                actors[i].Update(elapsedTime);
            }
            
            MoveWorld(elapsedTime);
            
            // Inactive systems go to Garbage instead of being removed, so the indices stay stable
            // while this loop runs.
            for (int i = 0; i < particleSystems.Count; i++)
            {
                particleSystems[i].Update(elapsedTime);

                if (!particleSystems[i].IsActive)
                    particleSystems.Garbage.Add(particleSystems[i]);
            }

            // Update the starfield
            Vector2 centroid = Vector2.Zero;
            // Only playing ships count toward the centroid; ships at (100,100) and (300,500) give
            // a target of (200,300). With no playing ships the previous target is kept.
            int shipCount = 0;


            for (int i = 0; i < ships.Length; i++)
            {
                if (ships[i].Playing)
                {
                    centroid += ships[i].Position;
                    shipCount++;
                }
            }
            if (shipCount > 0)
            {
                starfield.SetTargetPosition(centroid / shipCount);
            }

            // The starfield advances after its target has been set for this frame.
            starfield.Update(elapsedTime);

            //spawning...

            if (powerUpTimer > 0)
                powerUpTimer = Math.Max(powerUpTimer - elapsedTime, 0);

            // Once the timer hits zero, each frame rolls a chance of (currentSum /
            // pastSecondAverage) / 256; a ratio of 2 gives about 0.8% per frame. The timer
            // restarts after a successful roll even if SpawnPowerUp returns early because a
            // power-up already exists.
            if (powerUpTimer <= 0 && new Random().NextDouble() < (audioManager.currentSum / audioManager.pastSecondAverage) / 256)
            {
                SpawnPowerUp();
                powerUpTimer = powerUpDelay;
            }

            // Spawning stops once all four ships are dead.
            if (enemies.Count < maxEnemies && !(ships[0].Dead && ships[1].Dead && ships[2].Dead && ships[3].Dead))
                SpawnEnemies(elapsedTime, shipCount);

            // Collect dead actors
            actors.Collect();
            // Both collections drop their garbage only after every loop above has finished.
            particleSystems.Collect();
        }

        #endregion

        #region Per-World Enemy Update

        //each of these enemies have a state not defined in the actor level
        //i.e. baron has acceleration timers, mellow directions, seeker direction, etc
        public static float mellowVelocity = 0f;
        /// <summary>
        /// mellowVelocity and seekerVelocity are static, so every World shares them, and each
        /// WorldEnemyUpdate overwrites them.
        /// </summary>
        public static float seekerVelocity = 0f;
        /// <summary>
        /// baronDirection cycles 0, 1, 2, 3 and wraps to 0; baronDirectionCounter counts every
        /// change and never wraps.
        /// </summary>
        public static int baronDirection = 0;
        public static int baronDirectionCounter = 0;

        /// <summary>
        /// Both timers hold the seconds since their enemy type last changed direction.
        /// </summary>
        public float baronDirectionTimer = 0f;
        public float spazDirectionTimer = 0f;

        /// <summary>
        /// True only during the frame in which a spaz direction change fires; WorldEnemyUpdate
        /// resets it at the start of every call.
        /// </summary>
        public bool spazDirectionChange = false;

        public float spazVelocity = 0f;

        /// <summary>
        /// Recomputed every frame from the base radius plus nine times the current amplitude.
        /// </summary>
        public float baronRadius;

        /// <summary>
        /// WorldEnemyUpdate updates the states of certain enemy types within the world, giving velocities, sizes, etc based on
        /// the song data.
        /// </summary>
        /// <param name="elapsedTime">Time since last Update() call.</param>
        public void WorldEnemyUpdate(float elapsedTime)
        {
            // This local Random hides the field and is used only for the baron roll.
            Random random = new Random();

            // These velocities are per-frame amounts (elapsedTime x acceleration x audio level)
            // recomputed each frame, not accumulated. The spaz value scales with currentSum
            // squared.
            mellowVelocity = elapsedTime * (WorldRules.MellowAcceleration * audioManager.waveAmp);

            seekerVelocity = elapsedTime * WorldRules.SeekerAcceleration * audioManager.waveAmp;

            spazVelocity = elapsedTime * WorldRules.SpazAcceleration * audioManager.currentSum * audioManager.currentSum;

            baronDirectionTimer += elapsedTime;

            // After the timer passes its threshold, each frame rolls (currentSum -
            // pastSecondAverage) / 4; a rise of 1 gives a 25% chance per frame, and a flat or
            // falling sum gives none. The timer keeps growing until a roll succeeds.
            if (baronDirectionTimer > WorldRules.BaronAccelerationTimer && (random.NextDouble() < (audioManager.currentSum - audioManager.pastSecondAverage) / 4))
            {
                baronDirectionCounter++;

                baronDirection++;

                // Keeps the direction in the range 0 to 3.
                if (baronDirection == 4)
                    baronDirection = 0;

                baronDirectionTimer = 0;
            }

            //spaz alarm math

            spazDirectionChange = false;

            spazDirectionTimer += elapsedTime;

            // Unlike the baron change, this one has no random roll: it fires as soon as the timer
            // has passed its threshold and the amplitude is above both its overall and past-second
            // averages.
            if (spazDirectionTimer > WorldRules.SpazAccelerationTimer && (audioManager.waveAmp > audioManager.averageAmp && (audioManager.waveAmp > audioManager.pastSecondAmpAverage)))
            {
                spazDirectionChange = true;
                spazDirectionTimer = 0;
            }

            // For example, an amplitude of 2 adds 18 to WorldRules.BaronRadius.
            baronRadius = WorldRules.BaronRadius + (audioManager.waveAmp * 9);
        }

        #endregion

        #region Walls and World Mover

        /// <summary>
        /// Draws the walls based on arena shape, making the walls wave with respect
        /// to song data.
        /// </summary>
        /// <param name="lineBatch">Spritebatch used for drawing</param>
        public void DrawWalls(LineBatch lineBatch)
        {
            // A null lineBatch throws before anything is drawn.
            if (lineBatch == null)
                throw new ArgumentNullException("lineBatch");

            // Draw corridor walls
            float[] amps = audioManager.wallAmp;
            
            // Shape 0 draws the four straight walls; any other value draws a circle of radius
            // arenaRadius around the world centre.
            if (WorldRules.ArenaShape == 0)
            {
                // Walks the four point pairs, one segment per pass.
                for (int i = 0; i < walls.Length / 2; i++)
                {
                    // WaveWalls 0 draws each wall as one straight yellow line.
                    if (WorldRules.WaveWalls == 0)
                        lineBatch.DrawLine(walls[(i * 2)], walls[(i * 2) + 1], Color.Yellow);
                    else
                    {
                        // Horizontal walls have x > 0 and take the first branch; vertical walls
                        // have x = 0 and take the second. This depends on every wall running left
                        // to right or top to bottom.
                        float x = walls[(i * 2) + 1].X - walls[(i * 2)].X; // difference in x-value of end points (length)
                        float y = walls[(i * 2) + 1].Y - walls[(i * 2)].Y;

                        if (x > 0)
                        {
                            // A horizontal wall is cut into amps.Length pieces, and each piece is
                            // shifted vertically by its amplitude. A 900-wide wall with 256
                            // amplitudes gives pieces about 3.5 units long.
                            Vector2 p1 = walls[(i * 2)], p2 = new Vector2(walls[(i * 2)].X + ((x / amps.Length)), walls[(i * 2)].Y + amps[0]);
                            lineBatch.DrawLine(p1, p2, Color.Yellow);

                            // The middle pieces are flat steps; the first and last pieces are tied
                            // to the exact endpoints, so the corners stay joined.
                            for (int j = 1; j < amps.Length - 1; j++)
                            {
                                p1 = new Vector2(walls[(i * 2)].X + ((x * j) / amps.Length), walls[(i * 2)].Y + amps[j]);
                                p2 = new Vector2(p1.X + ((x / amps.Length)), p1.Y);
                                lineBatch.DrawLine(p1, p2, Color.Yellow);
                            }

                            // Index 255 is used directly, so amps needs at least 256 entries; with
                            // exactly 256, this is the final piece.
                            p1 = new Vector2(walls[(i * 2)].X + ((x * 255) / amps.Length), walls[(i * 2)].Y + amps[255]);
                            p2 = walls[(i * 2) + 1];
                            lineBatch.DrawLine(p1, p2, Color.Yellow);
                        }
                        else
                        {
                            // A vertical wall is cut the same way, with each piece shifted
                            // horizontally instead.
                            Vector2 p1 = walls[(i * 2)], p2 = new Vector2(walls[(i * 2)].X + amps[0], walls[(i * 2)].Y + (y / amps.Length));
                            lineBatch.DrawLine(p1, p2, Color.Yellow);

                            for (int j = 1; j < amps.Length - 1; j++)
                            {
                                p1 = new Vector2(walls[(i * 2)].X + amps[j], walls[(i * 2)].Y + (y * j) / amps.Length);
                                p2 = new Vector2(p1.X, p1.Y + (y / amps.Length));
                                lineBatch.DrawLine(p1, p2, Color.Yellow);
                            }

                            // Final vertical piece, which also assumes at least 256 amplitudes.
                            p1 = new Vector2(walls[(i * 2)].X + amps[255], walls[(i * 2)].Y + (y * 255) / amps.Length);
                            p2 = walls[(i * 2) + 1];
                            lineBatch.DrawLine(p1, p2, Color.Yellow);
                        }
                    }
                }
            }

            else
            {
                // The circle gets four vertices per amplitude; 256 amplitudes give 1024 vertices
                // spaced 2π/1024 apart.
                Vector2 center = dimensions / 2;

                int p = amps.Length * 4;
                float angle = MathHelper.TwoPi / p;
                Vector2[] vertices = new Vector2[p];

                for (int i = 0; i <= vertices.Length-1; i++)
                {
                    // The circle is split into quarters of 256 vertices. Even quarters read amps
                    // forward and odd quarters read them backward, so neighbouring quarters meet
                    // on the same value: i = 255 and i = 256 both use amps[255], and i = 1023 and
                    // i = 0 both use amps[0].
                    if ((i / 256) % 2 == 0)
                    {
                        vertices[i] = new Vector2(center.X + ((arenaRadius + amps[i % amps.Length]) * (float)Math.Round(Math.Sin(angle * i), 4)),
                            center.Y + ((arenaRadius + amps[i % amps.Length]) * (float)Math.Round(Math.Cos(angle * i), 4)));
                    }

                    else
                    {
                        vertices[i] = new Vector2(center.X + ((arenaRadius + amps[amps.Length - 1 - (i % amps.Length)]) * (float)Math.Round(Math.Sin(angle * i), 4)),
                            center.Y + ((arenaRadius + amps[amps.Length - 1 - (i % amps.Length)]) * (float)Math.Round(Math.Cos(angle * i), 4)));
                    }
                }

                // The vertices are drawn as one closed yellow polygon.
                VectorPolygon wall = new VectorPolygon(vertices);                
                    
                lineBatch.DrawPolygon(wall, Color.Yellow);
            }

            // Draw a transparent white sumo ring
            if (WorldRules.GameMode == 2)
            {
                // Starts as white at alpha 16, and each ship inside the ring blends the colour
                // halfway toward its own. With two ships inside, the later one weighs 0.5 and the
                // earlier one 0.25.
                Color ringColor = new Color(255, 255, 255, 16);
                foreach (Ship ship in ships)
                {
                    if (ship.inRing)
                        ringColor = Color.Lerp(ringColor, ship.Color, .5f);
                }
                // The ring sits at the world centre with radius RingSize + ShipRadius and is drawn
                // with 64 segments.
                lineBatch.DrawPolygon(VectorPolygon.CreateCircle(new Vector2(dimensions.X / 2, dimensions.Y / 2), WorldRules.RingSize + WorldRules.ShipRadius, 64), ringColor);
            }
        }


        /// <summary>
        /// MoveWorld preforms collision detection and spatial partitioning using a cell scheme. Determines
        /// each actors cell positioning, and through that decides with objects need to check collision.
        /// </summary>
        /// <param name="elapsedTime">Time since last Update() call.</param>
        void MoveWorld(float elapsedTime)
        {
            // Receives the intersection point from LineLineIntersect; only the true or false
            // result is used here.
            Vector2 p = Vector2.Zero;

            // Phase one moves actors using the cell lists built by the previous frame's phase two,
            // so an actor added this frame moves only from the next frame on. An actor can be
            // listed in up to four cells; Moved stops its position from changing more than once,
            // and CollidedThisFrame stops further collision tests after one accepted hit.
            foreach (Cell[] row in cells)
            {
                foreach (Cell cell in row)
                {
                    for (int i = 0; i < cell.actors.Count; i++)
                    {
                        if (cell.actors[i].Dead)
                            continue;

                        // This frame's displacement, before any collision handling.
                        Vector2 movement = cell.actors[i].Velocity * elapsedTime;

                        // Collision is tested against each cell the actor is listed in until a hit
                        // is accepted. Only the movement from the first cell where Moved is still
                        // false is applied; later cells can still cause touches but do not move
                        // the actor.
                        if (!cell.actors[i].CollidedThisFrame)
                            movement = MoveAndCollide(cell.actors[i], movement, cell);

                        if (!cell.actors[i].Moved)
                        {
                            cell.actors[i].Moved = true;
                            // The position is advanced before the wall tests, so walls check the
                            // new position.
                            cell.actors[i].Position += movement;

                            if (WorldRules.ArenaShape == 0)
                            {
                                for (int j = 0; j < walls.Length / 2; j++)
                                {
                                    if (cell.actors[i] is Projectile)
                                    {
                                        // A projectile that crosses a wall on the segment from its
                                        // old to its new position touches actors[0].
                                        if (Collision.LineLineIntersect(cell.actors[i].Position,
                                        cell.actors[i].Position - movement, walls[j * 2], walls[j * 2 + 1], out p))
                                            cell.actors[i].Touch(actors[0]);
                                    }
                                    else if (cell.actors[i] is EnemyDart)
                                    {
                                        // A dart that hits a wall has its velocity reflected and
                                        // then dies, credited to actors[0].
                                        Collision.CircleLineCollisionResult result =
                                        new Collision.CircleLineCollisionResult();
                                        if (Collision.CircleLineCollide(cell.actors[i].Position,
                                        cell.actors[i].Radius, walls[j * 2], walls[j * 2 + 1], ref result))
                                        {
                                            EnemyDart dart = cell.actors[i] as EnemyDart;
                                            float dot = Vector2.Dot(dart.Velocity, result.Normal);
                                            dart.Velocity -= 2 * dot * result.Normal;
                                            dart.Die(actors[0]);
                                        }
                                    }
                                    else
                                    {
                                        // Other actors bounce using v - 2(v·n)n; v = (3,-4) with n
                                        // = (0,1) gives dot -4 and v = (3,4). They are then pushed
                                        // by Normal x Distance as returned by CircleLineCollide.
                                        Collision.CircleLineCollisionResult result =
                                        new Collision.CircleLineCollisionResult();
                                        if (Collision.CircleLineCollide(cell.actors[i].Position,
                                        cell.actors[i].Radius, walls[j * 2], walls[j * 2 + 1], ref result))
                                        {
                                            float dot = Vector2.Dot(cell.actors[i].Velocity, result.Normal);
                                            cell.actors[i].Velocity -= 2 * dot * result.Normal;
                                            cell.actors[i].Position += result.Normal * result.Distance;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                if (cell.actors[i] is Projectile)
                                {
                                    // In a circular arena, a projectile whose centre is farther
                                    // than arenaRadius from the world centre touches actors[0].
                                    if ((dimensions / 2 - cell.actors[i].Position).Length() > arenaRadius)
                                        cell.actors[i].Touch(actors[0]);
                                }
                                else if (cell.actors[i] is EnemyDart)
                                {
                                    Collision.CircleLineCollisionResult result =
                                    new Collision.CircleLineCollisionResult();
                                    // Darts inside a circular arena bounce and die like darts
                                    // hitting straight walls, but test against the inner edge of
                                    // the circle.
                                    if (Collision.CircleInCircleCollide(cell.actors[i].Position,
                                    cell.actors[i].Radius, dimensions / 2, arenaRadius, ref result))
                                    {
                                        EnemyDart dart = cell.actors[i] as EnemyDart;
                                        float dot = Vector2.Dot(dart.Velocity, result.Normal);
                                        dart.Velocity -= 2 * dot * result.Normal;
                                        dart.Die(actors[0]);
                                    }
                                }
                                else
                                {
                                    Collision.CircleLineCollisionResult result =
                                    new Collision.CircleLineCollisionResult();
                                    // Other actors bounce off the inside of the circle with the
                                    // same reflect-and-push step used for straight walls.
                                    if (Collision.CircleInCircleCollide(cell.actors[i].Position,
                                    cell.actors[i].Radius, dimensions / 2, arenaRadius, ref result))
                                    {
                                        float dot = Vector2.Dot(cell.actors[i].Velocity, result.Normal);
                                        cell.actors[i].Velocity -= 2 * dot * result.Normal;
                                        cell.actors[i].Position += result.Normal * result.Distance;
                                    }
                                }
                            }
                        }
                    }

                    // The cell is emptied after its actors are processed, ready for the rebuild
                    // below.
                    cell.actors.Clear(); // clear out actors and place them in the correct container
                }
            }

            // Phase two registers every actor in its home cell and in each neighbour its radius
            // reaches into. At (250,130) with radius 40: home is [1][2], and 130 - 40 = 90 falls
            // in row 0, so [0][2] is added too; 210 and 290 stay in column 2, so no side cell is
            // added. A diagonal cell is added only together with a vertical neighbour, and the
            // left side is checked before the right.
            for (int i = 0; i < actors.Count; i++)
            {
                try
                {
                    // Casting truncates toward zero, so a position such as -30 maps to cell 0
                    // instead of -1. A slightly negative coordinate stays in the grid, and
                    // (int)(-20) / 100 is also 0, so no neighbour row -1 is tried.
                    int y = (int)actors[i].Position.Y / CELL_SIZE;
                    int x = (int)actors[i].Position.X / CELL_SIZE;

                    // always add the object to the cell it is in
                    cells[y][x].actors.Add(actors[i]);

                    // add to the cell above or below if the actor is at least partially in both cells
                    if ((int)(actors[i].Position.Y - actors[i].Radius) / CELL_SIZE != y)
                    {
                        cells[y - 1][x].actors.Add(actors[i]);

                        if ((int)(actors[i].Position.X - actors[i].Radius) / CELL_SIZE != x)
                            cells[y - 1][x - 1].actors.Add(actors[i]);
                        else if ((int)(actors[i].Position.X + actors[i].Radius) / CELL_SIZE != x)
                            cells[y - 1][x + 1].actors.Add(actors[i]);
                    }
                    else if ((int)(actors[i].Position.Y + actors[i].Radius) / CELL_SIZE != y)
                    {
                        cells[y + 1][x].actors.Add(actors[i]);

                        if ((int)(actors[i].Position.X - actors[i].Radius) / CELL_SIZE != x)
                            cells[y + 1][x - 1].actors.Add(actors[i]);
                        else if ((int)(actors[i].Position.X + actors[i].Radius) / CELL_SIZE != x)
                            cells[y + 1][x + 1].actors.Add(actors[i]);
                    }

                    if ((int)(actors[i].Position.X - actors[i].Radius) / CELL_SIZE != x)
                        cells[y][x - 1].actors.Add(actors[i]);
                    else if ((int)(actors[i].Position.X + actors[i].Radius) / CELL_SIZE != x)
                        cells[y][x + 1].actors.Add(actors[i]);
                }
                catch (IndexOutOfRangeException)
                {
                    // An actor whose cell index falls outside the grid dies, credited to
                    // actors[0]. Cells added before the exception keep their entry.
                    actors[i].Die(actors[0]);
                }
            }
        }

        /// <summary>
        /// MoveAndCollide compares whether two actors can interact. It sorts the collisions from a list, then tells the
        /// actors  to touch and moves the vector of the actor on collision.
        /// </summary>
        /// <param name="actor">Specific actor</param>
        /// <param name="movement">Move vector</param>
        /// <param name="cell">The cell of the collision</param>
        /// <returns></returns>
        Vector2 MoveAndCollide(Actor actor, Vector2 movement, Cell cell)
        {
            // Returns the unchanged movement when the actor is dead, not collidable or still, or
            // when no candidate accepts the touch. It returns zero once a collision is accepted.
            if (actor == null)
                throw new ArgumentNullException("actor");

            if (actor.Dead || !actor.Collidable)
                return movement;

            if (movement.LengthSquared() <= 0)
                return movement;

            // Collide refills collisionResults with candidates from this cell only.
            Collide(actor, movement, cell);
            if (collisionResults.Count > 0)
            {
                // Candidates are ordered by CollisionResult.Compare, and only the first accepted
                // touch is handled.
                collisionResults.Sort(CollisionResult.Compare);
                foreach (CollisionResult result in collisionResults)
                {
                    // Both sides must return true from Touch. Because && short-circuits, the other
                    // actor's Touch runs only if this actor's Touch returned true.
                    if (actor.Touch(result.Actor) && result.Actor.Touch(actor))
                    {
                        // Both are flagged so that MoveWorld skips further collision tests for
                        // either of them this frame.
                        actor.CollidedThisFrame = result.Actor.CollidedThisFrame = true;
                        AdjustVelocities(actor, result.Actor);
                        // The actor stays in place this frame, and its new velocity takes effect
                        // on the next frame.
                        return Vector2.Zero;
                    }
                }
            }
            return movement;
        }

        /// <summary>
        /// Checks for collisions between 2 guys
        /// </summary>
        /// <param name="actor">Asteroid</param>
        /// <param name="movement"> Check distance </param>
        public void Collide(Actor actor, Vector2 movement, Cell cell)
        {
            // The list is cleared before any early return, so callers never see results left from
            // an earlier actor.
            collisionResults.Clear();

            if (actor == null)
                throw new ArgumentNullException("actor");

            if (actor.Dead || !actor.Collidable)
                return;

            float moveLength = movement.Length();

            if (moveLength <= 0)
                return;

            // Only actors registered in the same cell are tested; the multi-cell registration in
            // MoveWorld is what lets actors near cell borders meet.
            foreach (Actor b in cell.actors)
            {
                //Prevent self-collision
                if (actor == b || b.Dead || !b.Collidable)
                    continue;

                //Enemies pass through other enemies
                //Because it's more interesting that way
                if (actor is Enemy && b is Enemy)
                    continue;

                // Projectiles pass through each other, as enemies do.
                if (actor is Projectile && b is Projectile)
                    continue;

                Vector2 bOffset = b.Position - actor.Position;
                // Gap between the two surfaces, negative when they overlap. An offset of (50,0)
                // with radii 20 and 20 gives a gap of 10.
                float distance = bOffset.Length() - (b.Radius + actor.Radius);

                //Ship will collide with that other guy if it moves this much.
                if (moveLength < distance)
                {
                    continue;
                }

                //Skip assets that are moving away from one another
                float dot = Vector2.Dot(movement, bOffset);
                // A negative dot product means the movement points away from b.
                if (dot < 0)
                {
                    continue;
                }

                //Skip collisions that won't happen on current movement vector
                if (dot < distance)
                {
                    // The dot product here is |movement| x |offset| x cos, not a projection. For
                    // movement (15,0) and offset (50,0) it is 750, well above the gap of 10, so
                    // the candidate is kept.
                    continue;
                }

                CollisionResult result = new CollisionResult();
                result.Distance = distance;
                // The normal points from the moving actor toward b.
                result.Normal = Vector2.Normalize(bOffset);
                result.Actor = b;

                collisionResults.Add(result);
            }
        }

        /// <summary>
        /// Adjust velocity from Collissions.
        /// </summary>
        /// <param name="actor1">Asteroid 1</param>
        /// <param name="actor2">Asteroid 2 or other physics thing</param>
        private static void AdjustVelocities(Actor actor1, Actor actor2)
        {
            //If one has infinite mass, or none
            //then do not calculate its affect on the other
            if (actor1.Mass <= 0 || actor2.Mass <= 0)
            {
                // If either mass is zero or below, neither velocity changes.
                return;
            }

            //Get the offset vector between actors
            Vector2 normal = Vector2.Normalize(actor2.Position - actor1.Position);

            //Rotate that vector about Z by 90 degrees
            Vector2 tangent = new Vector2(normal.Y * -1, normal.X);

            //Project actor1's velocity vector onto the new vectors
            float normalVelocity1 = Vector2.Dot(actor1.Velocity, normal);
            // Each velocity is split into a part along the line of centres and a part across it.
            // Only the part along the normal changes; the part across it is kept.
            float tangentVelocity1 = Vector2.Dot(actor1.Velocity, tangent);
            float normalVelocity2 = Vector2.Dot(actor2.Velocity, normal);
            float tangentVelocity2 = Vector2.Dot(actor2.Velocity, tangent);

            //Use the conservation of momentum, on that first vector
            float finalNormalVelocity1 =
                ((normalVelocity1 * (actor1.Mass - actor2.Mass)) + (2 * actor2.Mass * normalVelocity2)) /
                (actor1.Mass + actor2.Mass);

            // This is a one-dimensional elastic collision along the normal. With equal masses the
            // normal speeds swap: 5 and 0 become 0 and 5.
            float finalNormalVelocity2 =
                ((normalVelocity2 * (actor2.Mass - actor1.Mass)) + (2 * actor1.Mass * normalVelocity1)) /
                (actor1.Mass + actor2.Mass);

            // Each velocity is rebuilt from its new normal part and its unchanged tangent part.
            actor1.Velocity = finalNormalVelocity1 * normal + tangentVelocity1 * tangent;
            actor2.Velocity = finalNormalVelocity2 * normal + tangentVelocity2 * tangent;
        }

        #endregion

        #region Spawn

        /// <summary>
        /// Spawn the point where an object can spawn based on world rules.
        /// </summary>
        /// <param name="actor">Asteroid</param>
        public Vector2 FindSpawnPoint(Actor actor)
        {
            // A null actor throws.
            if (actor == null)
                throw new ArgumentNullException("actor");


            // Make the radius a couple of pixels bigger, just to be safe
            float radius = actor.Radius;
            // Ships reserve twice their radius and other actors 1.1 times theirs, rounded up; a
            // ship of radius 15 reserves 30.
            if (actor is Ship)
            {
                radius *= 2;
            }
            else
            {
                radius *= 1.1f;
            }
            

            // Spawn asteroid a bit further away from a wall than another actor
            radius = (float)Math.Ceiling(radius);
            // The allowed box is the safe rectangle shrunk by the reserved radius on every side.
            // In a circle of radius 500 with a reserved radius of 20, min.X is 50 + 20 = 70, which
            // equals the circle's own leftmost point, 500 - (450 - 20).
            Vector2 min = new Vector2(safeDimensions.X + radius, safeDimensions.Y + radius);
            Vector2 size = new Vector2((float)Math.Floor(safeDimensions.Width - (radius * 2)), (float)Math.Floor(safeDimensions.Height - (radius * 2)));
            Vector2 max = min + size;

            Collision.CircleLineCollisionResult circleResult = new Collision.CircleLineCollisionResult();
            bool keepLooking = true;
            Vector2 center = new Vector2();

            // Makes up to CELL_SIZE (100) random attempts. If none passes, the last generated
            // point is returned anyway.
            for (int i = 0; i < CELL_SIZE; i++)
            {
                // Each attempt starts out valid until a test rejects it.
                keepLooking = true;

                if (WorldRules.ArenaShape == 0)
                    center = new Vector2(min.X + size.X * (float)random.NextDouble(), min.Y + size.Y * (float)random.NextDouble());
                else
                {
                    float randAngle = (float)random.NextDouble() * MathHelper.TwoPi;
                    // The distance from the centre is uniform between 0 and arenaRadius - radius,
                    // so points cluster toward the centre instead of spreading evenly over the
                    // area.
                    float randRadius = (float)random.NextDouble() * (arenaRadius - radius);

                    center = (dimensions / 2) + new Vector2((float)Math.Cos(randAngle) * randRadius, (float)Math.Sin(randAngle) * randRadius);
                }

                // Find rectangle spawn points
                if (center.X < min.X || center.Y < min.Y || center.X > max.X || center.Y > max.Y)
                {
                    // Points outside the allowed box are skipped and use up an attempt.
                    continue;
                }

                if (!actor.Collidable)
                {
                    // An actor that is not collidable takes the first in-bounds point.
                    break;
                }

                // Check collisions against world borders
                if (keepLooking)
                {
                    // The point is tested against the four wall segments in both arena shapes,
                    // since the walls exist either way.
                    for (int j = 0; j < walls.Length / 2; j++)
                    {
                        if (Collision.CircleLineCollide(center, radius,
                            walls[j * 2], walls[j * 2 + 1], ref circleResult))
                        {
                            keepLooking = false;
                            break;
                        }
                    }
                }

                // Check collisions against other ships
                if (keepLooking)
                {
                    // Other living ships keep a clearance of eight times their radius from the new
                    // point; the actor itself and dead ships are ignored.
                    foreach (Ship otherShip in ships)
                    {
                        if (actor == otherShip || otherShip.Dead)
                        {
                            continue;
                        }

                        if (Collision.CircleCircleIntersect(otherShip.Position,
                            otherShip.Radius * 8, center, radius))
                        {
                            keepLooking = false;
                            break;
                        }
                    }
                }

                // Move on if the point is valid.
                if (keepLooking)
                {
                    // A point that passed every test ends the search.
                    break;
                }
            }




            return center;
        }
        #endregion
    }
}
