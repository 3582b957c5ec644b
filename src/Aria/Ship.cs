using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace Aria
{
    /// <summary>
    /// A player's ship, driven by its own pad. Holding A for a second joins the game and holding
    /// B leaves it; out of play the ship counts as dead. The left stick flies, the right stick
    /// fires the laser, the right bumper turns a bomb into multiplier and the left bumper the
    /// reverse, the right trigger sets off a bomb and the left trigger self-destructs. A bomb is
    /// earned every BombEnemies kills. The shield takes the damage and regenerates after a
    /// pause; when it runs out the ship dies, loses its multiplier (not its bombs) and
    /// DeathPointLoss of its score, and comes back after a few seconds. In King of the ring
    /// the time spent in the ring, times the multiplier, is the ship's result.
    /// </summary>
    class Ship : Actor
    {
        const float holdTime = 1f;
        const float respawnTime = 3f;
        const float vibrationTime = 0.25f;

        readonly PlayerIndex playerIndex;
        readonly LaserWeapon weapon;
        readonly VectorPolygon shieldRing;
        bool playing;
        float joinTimer;
        float leaveTimer;
        float respawnTimer;
        float vibrationTimer;
        float shieldWaitTimer;
        int nextBombKills;
        float rotation;
        GamePadState lastState;

        public int Score;
        public int Kills;
        public int NumBullets = 1;
        public int multiplier = 1;
        public int bombs;
        public float ringTime;
        public bool inRing;
        public float attackPowerUp = 1f;
        public float regenPowerUp = 1f;
        public float shieldPowerUp = 1f;
        public float shield;
        public bool hasPowerUp;
        public float powerUpTimer;
        public int powerUpCount;

        public Ship(World world, PlayerIndex playerIndex)
            : base(world)
        {
            this.playerIndex = playerIndex;
            weapon = new LaserWeapon(this);
            radius = WorldRules.ShipRadius;
            mass = WorldRules.ShipMass;
            polygon = VectorPolygon.CreatePlayer();
            shieldRing = VectorPolygon.CreateCircle(Vector2.Zero, radius * 1.4f, 24);
            dead = true;
            switch (playerIndex)
            {
                case PlayerIndex.One: color = Color.Lime; break;
                case PlayerIndex.Two: color = Color.CornflowerBlue; break;
                case PlayerIndex.Three: color = Color.Fuchsia; break;
                default: color = Color.Red; break;
            }
            restart();
        }

        public bool Playing { get { return playing; } }
        public PlayerIndex PlayerIndex { get { return playerIndex; } }

        /// <summary>Starts the ship's round afresh; a playing ship comes back at a free spot.</summary>
        public void restart()
        {
            Score = 0;
            Kills = 0;
            multiplier = 1;
            bombs = 0;
            ringTime = 0;
            nextBombKills = WorldRules.BombEnemies;
            clearPowerUp();
            if (playing)
                Respawn();
        }

        /// <summary>Ends every boost.</summary>
        public void clearPowerUp()
        {
            attackPowerUp = 1f;
            regenPowerUp = 1f;
            shieldPowerUp = 1f;
            shield = Math.Min(shield, WorldRules.ShieldMaximum);
            hasPowerUp = false;
            powerUpTimer = 0;
            powerUpCount = 0;
        }

        public void Join()
        {
            playing = true;
            world.playingShips.Add(this);
            restart();
        }

        public void Leave()
        {
            playing = false;
            world.playingShips.Remove(this);
            dead = true;
            inRing = false;
        }

        void Respawn()
        {
            velocity = Vector2.Zero;
            shield = WorldRules.ShieldMaximum;
            Spawn(true);
        }

        public override void Update(float elapsedTime)
        {
            ProcessInput(elapsedTime, false);
            if (vibrationTimer > 0 && (vibrationTimer -= elapsedTime) <= 0)
                GamePad.SetVibration(playerIndex, 0, 0);
            if (playing && dead && (respawnTimer -= elapsedTime) <= 0)
                Respawn();
            if (playing && !dead)
            {
                weapon.Update(elapsedTime);
                while (WorldRules.BombEnemies > 0 && Kills >= nextBombKills)
                {
                    bombs++;
                    nextBombKills += WorldRules.BombEnemies;
                }
                if (shieldWaitTimer > 0)
                    shieldWaitTimer -= elapsedTime;
                else
                    shield = Math.Min(WorldRules.ShieldMaximum * shieldPowerUp, shield + WorldRules.ShieldRegeneration * regenPowerUp * elapsedTime);
                if (hasPowerUp && (powerUpTimer -= elapsedTime) <= 0)
                    clearPowerUp();
                inRing = WorldRules.GameMode == 2 && (position - world.dimensions / 2).Length() < WorldRules.RingSize + WorldRules.ShipRadius;
                if (inRing)
                    ringTime += elapsedTime * multiplier;
            }
            else
            {
                inRing = false;
            }
            base.Update(elapsedTime);
        }

        /// <summary>
        /// Reads the ship's pad. While paused the input is dropped, hold timers restart and the
        /// time argument is not used.
        /// </summary>
        public void ProcessInput(float elapsedTime, bool paused)
        {
            GamePadState state = GamePad.GetState(playerIndex);
            if (paused)
            {
                joinTimer = leaveTimer = 0;
                lastState = state;
                return;
            }
            joinTimer = !playing && state.IsButtonDown(Buttons.A) ? joinTimer + elapsedTime : 0;
            leaveTimer = playing && state.IsButtonDown(Buttons.B) ? leaveTimer + elapsedTime : 0;
            if (joinTimer >= holdTime)
                Join();
            else if (leaveTimer >= holdTime)
                Leave();
            else if (playing && !dead)
                Steer(state, elapsedTime);
            lastState = state;
        }

        void Steer(GamePadState state, float elapsedTime)
        {
            Vector2 move = state.ThumbSticks.Left * new Vector2(1, -1);
            velocity += move * WorldRules.ShipSpeed * elapsedTime;
            velocity -= velocity * Math.Min(1, WorldRules.ShipDrag * elapsedTime);
            if (velocity.Length() > WorldRules.ShipMaximumVelocity)
                velocity = Vector2.Normalize(velocity) * WorldRules.ShipMaximumVelocity;
            if (move.LengthSquared() > 0)
                rotation = (float)Math.Atan2(move.Y, move.X);

            Vector2 aim = state.ThumbSticks.Right * new Vector2(1, -1);
            if (aim.Length() > 0.5f)
            {
                rotation = (float)Math.Atan2(aim.Y, aim.X);
                weapon.Fire(Vector2.Normalize(aim), NumBullets);
            }

            if (IsNewPress(state, Buttons.RightShoulder) && bombs > 0)
            {
                bombs--;
                multiplier++;
            }
            if (IsNewPress(state, Buttons.LeftShoulder) && multiplier > 1)
            {
                multiplier--;
                bombs++;
            }
            if (state.Triggers.Right > 0.5f && lastState.Triggers.Right <= 0.5f && bombs > 0)
            {
                bombs--;
                Detonate(multiplier);
            }
            if (state.Triggers.Left > 0.5f && lastState.Triggers.Left <= 0.5f)
                SelfDestruct();
        }

        bool IsNewPress(GamePadState state, Buttons button)
        {
            return state.IsButtonDown(button) && lastState.IsButtonUp(button);
        }

        /// <summary>Kills every enemy, crediting this ship at the given multiplier.</summary>
        void Detonate(int scoreMultiplier)
        {
            int kept = multiplier;
            multiplier = scoreMultiplier;
            foreach (Enemy enemy in world.Enemies.ToArray())
                enemy.Die(this);
            multiplier = kept;
            world.ParticleSystems.Add(new ParticleSystem(position, Vector2.Zero, 64, 64f, 512f, 1f, 0.1f, new Color[] { color }));
        }

        /// <summary>Kills every enemy at double the multiplier, then the ship, with no point loss.</summary>
        public void SelfDestruct()
        {
            Detonate(multiplier * 2);
            Die(world.Actors[0], false);
        }

        /// <summary>The shield takes the damage; once it is below zero the ship dies.</summary>
        public override bool Damage(Actor source, int damageAmount)
        {
            if (dead)
                return false;
            shield -= damageAmount;
            shieldWaitTimer = WorldRules.ShieldWaitAfterHit;
            vibrationTimer = vibrationTime;
            GamePad.SetVibration(playerIndex, 0.5f, 0.5f);
            if (shield < 0)
                Die(source);
            return true;
        }

        public override void Die(Actor source)
        {
            Die(source, true);
        }

        /// <summary>The ship stays among the actors, dead, until it respawns.</summary>
        void Die(Actor source, bool losePoints)
        {
            if (dead)
                return;
            dead = true;
            if (losePoints)
                Score -= (int)(Score * WorldRules.DeathPointLoss);
            multiplier = 1;
            clearPowerUp();
            respawnTimer = respawnTime;
            world.ParticleSystems.Add(new ParticleSystem(position, velocity, 32, 32f, 256f, 1.5f, 0.1f, new Color[] { color, Color.White }));
        }

        public override void Draw(float elapsedTime, LineBatch lineBatch)
        {
            Matrix translation = Matrix.CreateTranslation(position.X, position.Y, 0);
            polygon.Transform(Matrix.CreateRotationZ(rotation) * translation);
            lineBatch.DrawPolygon(polygon, color);
            shieldRing.Transform(translation);
            float strength = MathHelper.Clamp(shield / (WorldRules.ShieldMaximum * shieldPowerUp), 0, 1);
            lineBatch.DrawPolygon(shieldRing, new Color(color.R, color.G, color.B, (int)(160 * strength)));
        }
    }
}
