/*
 * Runs one play session around the World and the MediaPlayer. Initialize picks the rules and song
 * list, builds a rectangular or round World and starts music. Update then advances the world each
 * frame and watches MediaPlayer, so that when a track ends the round resets and the next track
 * starts. HandleInput uses the D-pad to skip tracks, with the same round reset, or to toggle
 * shuffle and loop. Draw frames the playing ships with a zooming camera, can wrap the scene in
 * bloom, and overlays a HUD. Two MediaPlayer event handlers set the flags that Update and DrawHud
 * read.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Aria
{
    /// <summary>
    /// This screen implements the actual game logic.
    /// </summary>
	class GameplayScreen : GameScreen
	{
		ContentManager content;
        SpriteFont spriteFont;
        Texture2D starTexture;
        World world;
        LineBatch lineBatch;
        
        SpriteBatch spriteBatch;

		BloomComponent bloomComponent;
		AudioManager audio;

		bool gameOver;
		/// <summary>
		/// Set by nextSong and cleared by DrawHud when a song name cannot be drawn; it starts
		/// false, so the placeholder text shows until the first track-change event.
		/// </summary>
		bool songChanged;
		bool validName = false;
		/// <summary>
		/// Becomes true once MediaPlayer reports Playing after the last Play call, so the Stopped
		/// state seen before a new track begins is not taken as that track ending.
		/// </summary>
		bool songStarted;
		/// <summary>
		/// Set while the game lacks media control; once control returns and playback is stopped,
		/// Update resets the round and replays the current song.
		/// </summary>
		bool lostControl = false;
		
		
		/// <summary>
		/// Constructor.
		/// </summary>
		public GameplayScreen()
		{
            TransitionOnTime = TimeSpan.FromSeconds(1.0);
            TransitionOffTime = TimeSpan.FromSeconds(1.0);
		}

		public void Initialize()
		{
            // Every session starts at the first track; in Verse mode neither Update nor
            // HandleInput moves the index afterwards.
            WorldRules.SongIndex = 0;
            Song song;
            // Team mode keeps the rules already set; every other mode restores the defaults first.
            if (WorldRules.GameMode != GameMode.Team)
                WorldRules.LoadDefaults();
            if (WorldRules.GameMode == GameMode.Verse)
            {
                if (WorldRules.source != null)
                    WorldRules.LoadedSongs = (new MediaLibrary(WorldRules.source).Songs);
                  else
                    WorldRules.LoadedSongs = (new MediaLibrary().Songs);
            }

			// These handlers and the bloom component are released in UnloadContent, when the screen
			// is removed.
			MediaPlayer.ActiveSongChanged += new EventHandler(nextSong);
			MediaPlayer.MediaStateChanged += new EventHandler(mediaStateChanged);
			songChanged = false;
			songStarted = false;
			
			// Visible is false so the game does not draw it on its own; Draw calls BeginDraw and
			// Draw itself when NeonEffect is on.
			bloomComponent = new BloomComponent(ScreenManager.Game);
			ScreenManager.Game.Components.Add(bloomComponent);
			bloomComponent.Visible = false;

			// ArenaShape 0 builds a rectangular arena from width and height; any other value
			// builds a round arena from the radius.
			if(WorldRules.ArenaShape == 0)
			world = new World(new Vector2(WorldRules.ArenaWidth, WorldRules.ArenaHeight));
			else
			world = new World(WorldRules.ArenaRadius);
			audio = (AudioManager)ScreenManager.Game.Services.GetService(typeof(AudioManager));
            world.AudioManager = audio;
            // With no loaded songs, the bundled track plays and is stored as CurrentSong, which
            // the later replay paths fall back to.
            if (WorldRules.LoadedSongs.Count > 0)
            {
                WorldRules.CurrentSong = WorldRules.LoadedSongs[WorldRules.SongIndex];

                MediaPlayer.Play(WorldRules.CurrentSong);
            }
            else
            {
                // A ContentManager is only created here on this path; LoadContent creates one if
                // it is still null.
                content = new ContentManager(ScreenManager.Game.Services, "Content");
                song = content.Load<Song>("Audio\\28-prophecy");
                WorldRules.CurrentSong = song;

                MediaPlayer.Play(song);
            }
            audio.clearData();
            world.StartNewGame();
			gameOver = false;

            world.playingShips.Clear();
		}

		/// <summary>
		/// Load graphics content for the game.
		/// </summary>
        public override void LoadContent()
        {
            if (content == null)
            {
				content = new ContentManager(ScreenManager.Game.Services, "Content");
			}
			spriteBatch = new SpriteBatch(ScreenManager.GraphicsDevice);
			lineBatch = new LineBatch(ScreenManager.GraphicsDevice);
            spriteFont = content.Load<SpriteFont>("Fonts/retroSmall");
            starTexture = content.Load<Texture2D>("Textures/blank");
			
            lineBatch.SetProjection(Matrix.CreateOrthographicOffCenter(0, ScreenManager.GraphicsDevice.Viewport.Width, ScreenManager.GraphicsDevice.Viewport.Height, 0, 0, 1));
           
        }
		
		/// <summary>
		/// Unload graphics content used by the game.
		/// </summary>
        public override void UnloadContent()
        {
			if(spriteBatch != null)
			{
			spriteBatch.Dispose();
			spriteBatch = null;
			}
			if(lineBatch != null)
			{
			lineBatch.Dispose();
			lineBatch = null;
			}
            // Unsubscribing stops MediaPlayer from calling into this screen, and the bloom
            // component leaves the game's components before it is disposed.
            content.Unload();
			MediaPlayer.ActiveSongChanged -= nextSong;
			MediaPlayer.MediaStateChanged -= mediaStateChanged;
			ScreenManager.Game.Components.Remove(bloomComponent);
			bloomComponent.Dispose();
        }
  	
		/// <summary>
        /// Updates the state of the game. This method checks the GameScreen.IsActive
        /// property, so the game will stop updating when the pause menu is active,
        /// or if you tab away to a different application.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
													   bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
			
			// An exiting screen stops the music and skips all game updates.
			if(IsExiting)
			{
				MediaPlayer.Stop();
			}
			else
			{
				
				// While covered, music pauses and vibration is cleared on all four gamepads. Ships
				// still get ProcessInput with true, but the world does not advance.
				if (otherScreenHasFocus || coveredByOtherScreen)
				{
					MediaPlayer.Pause();
					for (int i = 0; i < 4; i++)
						GamePad.SetVibration((PlayerIndex)i, 0.0f, 0.0f);
					if (!gameOver)
					{
					for (int i = 0; i < world.Ships.Length; ++i)
					world.Ships[i].ProcessInput(gameTime.TotalGameTime.Seconds, true);
					}
				}
				else
				{
			
				if (!gameOver)
					{
					// Integer division gives one bullet plus one for each full PowerUpScore
					// points; with PowerUpScore 1000, a score of 2500 gives 2 + 1 = 3.
					// PowerUpScore must be nonzero.
					for (int i = 0; i < world.Ships.Length; ++i)
					world.Ships[i].NumBullets = world.Ships[i].Score / WorldRules.PowerUpScore + 1;
					}
			
				if(!gameOver)
					{
						// If playback stopped after the track was seen playing and the game has
						// control, the song has ended: results are shown, the round resets and the
						// next track starts.
						if (MediaPlayer.State == MediaState.Stopped && (songStarted && MediaPlayer.GameHasControl))
						{
							// Mode 1 reports each ship's Score and mode 2 its ringTime. Ships[0]
							// to Ships[3] are read, so the array needs at least four entries.
							if (WorldRules.GameMode == 1 && (world.playingShips.Count > 0 && WorldRules.LoadedSongs.Count > 0))
								this.ScreenManager.AddScreen(new PostGameMenuScreen(WorldRules.SongIndex, world.Ships[0].Score, world.Ships[1].Score, world.Ships[2].Score, world.Ships[3].Score, world));

							if (WorldRules.GameMode == 2 && (world.playingShips.Count > 0 && WorldRules.LoadedSongs.Count > 0))
								this.ScreenManager.AddScreen(new PostGameMenuScreen(WorldRules.SongIndex, world.Ships[0].ringTime, world.Ships[1].ringTime, world.Ships[2].ringTime, world.Ships[3].ringTime, world));

							// Round reset: ships restart, each enemy and power-up dies with
							// world.Actors[0] as the argument, and the power-up timer returns to
							// its minimum.
							foreach (Ship s in world.Ships)
								s.restart();

							for (int i = world.Enemies.Count - 1; i >= 0; --i)
								world.Enemies[i].Die(world.Actors[0]);
							world.Enemies.Clear();

							foreach (Actor a in world.Actors)
							{
								PowerUp p = a as PowerUp;
								if (p != null)
								{
									p.Die(world.Actors[0]);
								}
							}

							world.powerUpTimer = WorldRules.MinPowerUpTimer;

							// Shuffle without Loop picks a random index, plain play steps forward,
							// and Loop keeps the index so the same track replays. For example,
							// with 3 songs and index 2, stepping gives 3, which wraps to 0.
							if (WorldRules.GameMode != GameMode.Verse)
							{
								if (WorldRules.Shuffle && !WorldRules.Loop)
									WorldRules.SongIndex = new Random().Next(WorldRules.LoadedSongs.Count);
								else
									if (!WorldRules.Loop)
										WorldRules.SongIndex++;
								
								if (WorldRules.SongIndex >= WorldRules.LoadedSongs.Count)
								{
									WorldRules.SongIndex = 0;
								}
							}
                        
							audio.clearData();
							songChanged = false;
            
							// songStarted is cleared before Play so the new track has to reach
							// Playing before its end can be detected; with no loaded songs,
							// CurrentSong replays.
							songStarted = false;
							if (WorldRules.LoadedSongs.Count > 0)
							{
								WorldRules.CurrentSong = WorldRules.LoadedSongs[WorldRules.SongIndex];

								MediaPlayer.Play(WorldRules.CurrentSong);
							}
							else
							{
								MediaPlayer.Play(WorldRules.CurrentSong);
							}
						}
						else
							if (MediaPlayer.State == MediaState.Stopped && (lostControl && MediaPlayer.GameHasControl))
							{
								foreach (Ship s in world.Ships)
									s.restart();

								for (int i = world.Enemies.Count - 1; i >= 0; --i)
									world.Enemies[i].Die(world.Actors[0]);
								world.Enemies.Clear();

								foreach (Actor a in world.Actors)
								{
									PowerUp p = a as PowerUp;
									if (p != null)
									{
										p.Die(world.Actors[0]);
									}
								}

								world.powerUpTimer = WorldRules.MinPowerUpTimer;

								audio.clearData();
								songChanged = false;
								lostControl = false;
								MediaPlayer.Play(WorldRules.CurrentSong);
							}
							else
								if (!MediaPlayer.GameHasControl)
									{
										songChanged = false;
										songStarted = false;
                                        lostControl = true;
										MessageBoxScreen confirmExitMessageBox = new MessageBoxScreen("Lost control of media.  Ensure player is off.", false);

										this.ScreenManager.AddScreen(confirmExitMessageBox);
									}
						// Any playing ship whose gamepad is disconnected pauses the music and
						// opens the pause menu.
						foreach (Ship ship in world.Ships)
						{
							if ((ship.Playing) && !GamePad.GetState(ship.PlayerIndex).IsConnected)
							{
								MediaPlayer.Pause();
								this.ScreenManager.AddScreen(new PauseMenuScreen());
							}
						}
					}
			
				if(!gameOver)
				{
						// Paused music resumes once the screen is uncovered, and the world then
						// advances by this frame's elapsed seconds.
						if (MediaPlayer.State == MediaState.Paused)
							MediaPlayer.Resume();
					// Send the elapsed game time for a fixed update
                    world.Update((float)gameTime.ElapsedGameTime.TotalSeconds);
				}
			
				}
			}
		}
		
		/// <summary>
		/// Lets the game respond to player input. Unlike the Update method,
		/// this will only be called when the gameplay screen is active.
		/// </summary>
		public override void HandleInput(InputState input)
		{
			if (input == null)
				throw new ArgumentNullException("input");
			
			// Music pauses here, and Update resumes it once the pause menu stops covering the
			// screen.
			if (input.PauseGame)
			{
				MediaPlayer.Pause();
				this.ScreenManager.AddScreen(new PauseMenuScreen());
			}
			
			// Because of the else chain, at most one D-pad action runs per call.
			if (input.IsNewButtonPress(Buttons.DPadLeft))
			{
				foreach (Ship s in world.Ships)
					s.restart();

				for (int i = world.Enemies.Count - 1; i >= 0; --i)
					world.Enemies[i].Die(world.Actors[0]);
				world.Enemies.Clear();

				foreach (Actor a in world.Actors)
				{
					PowerUp p = a as PowerUp;
					if (p != null)
					{
						p.Die(world.Actors[0]);
					}
				}

				world.powerUpTimer = WorldRules.MinPowerUpTimer;

				if (WorldRules.GameMode != GameMode.Verse)
				{
					// Unlike Update, Shuffle ignores Loop here. Without shuffle, index 0 wraps to
					// the last song, so with 3 songs 0 becomes 2.
					if (WorldRules.Shuffle)
						WorldRules.SongIndex = new Random().Next(WorldRules.LoadedSongs.Count);
					else
						if (WorldRules.SongIndex == 0)
							WorldRules.SongIndex = WorldRules.LoadedSongs.Count - 1;
						else
							WorldRules.SongIndex--;
				}
            
				audio.clearData();
				songChanged = false;

                songStarted = false;
                if (WorldRules.LoadedSongs.Count > 0)
                {
                    WorldRules.CurrentSong = WorldRules.LoadedSongs[WorldRules.SongIndex];

                    MediaPlayer.Play(WorldRules.CurrentSong);
                }
                else
                {
                    MediaPlayer.Play(WorldRules.CurrentSong);
                }
			}
			else
				if (input.IsNewButtonPress(Buttons.DPadRight))
			{
				foreach (Ship s in world.Ships)
					s.restart();

				for (int i = world.Enemies.Count - 1; i >= 0; --i)
					world.Enemies[i].Die(world.Actors[0]);
				world.Enemies.Clear();

				foreach (Actor a in world.Actors)
				{
					PowerUp p = a as PowerUp;
					if (p != null)
					{
						p.Die(world.Actors[0]);
					}
				}

				world.powerUpTimer = WorldRules.MinPowerUpTimer;

				if (WorldRules.GameMode != GameMode.Verse)
				{
					// Without shuffle, the last index wraps to 0 and any other index increases by
					// one.
					if (WorldRules.Shuffle == true)
						WorldRules.SongIndex = new Random().Next(WorldRules.LoadedSongs.Count);
					else
						if (WorldRules.SongIndex == WorldRules.LoadedSongs.Count - 1)
							WorldRules.SongIndex = 0;
					else
							WorldRules.SongIndex++;
				}
            
				audio.clearData();
				songChanged = false;

                songStarted = false;
                if (WorldRules.LoadedSongs.Count > 0)
                {
                    WorldRules.CurrentSong = WorldRules.LoadedSongs[WorldRules.SongIndex];

                    MediaPlayer.Play(WorldRules.CurrentSong);
                }
                else
                {
                    MediaPlayer.Play(WorldRules.CurrentSong);
                }
			}
			else
				if (input.IsNewButtonPress(Buttons.DPadUp))
				{
					// Shuffle and Loop are read when the next track is chosen and are shown as S
					// and L in the HUD.
					WorldRules.Shuffle = !WorldRules.Shuffle;
				}
				else 
            if (input.IsNewButtonPress(Buttons.DPadDown))
            {
                WorldRules.Loop = !WorldRules.Loop;
            }
		}

		
		/// <summary>
		/// Draws the gameplay screen.
		/// </summary>
		public override void Draw(GameTime gameTime)
		{
			float elapsedTime = (float)gameTime.ElapsedGameTime.TotalSeconds;
			if (WorldRules.NeonEffect)
				bloomComponent.BeginDraw();

            float scale = 0.5f;
            // The arena centre counts as one extra point, so count starts at 1 and the camera is
            // pulled toward the centre. With dimensions (1000, 800) and one ship at (800, 600),
            // meanPos = ((500, 400) + (800, 600)) / 2 = (650, 500).
            Vector2 meanPos = world.dimensions / 2f;
            int count = 1;
            foreach (Ship s in world.Ships)
            {
                if (s.Playing)
                {
                    meanPos += s.Position;
                    count++;
                }
            }
            meanPos /= count;
            float maxX = 0;
            float maxY = 0;
            foreach (Ship s in world.Ships)
            {
                if (s.Playing)
                {
                    float x = Math.Abs(s.Position.X - meanPos.X);
                    float y = Math.Abs(s.Position.Y - meanPos.Y);

                    if (x > maxX)
                        maxX = x;
                    if (y > maxY)
                        maxY = y;
                }
            }
            // scale is the half-span per viewport size, so the default 0.5 shows the world at 1:1.
            // A ship 1024 units from meanPos on a 1280-wide viewport gives 1024 / 1024 = 1, twice
            // the width in view. At exactly 40% both formulas give 0.5, so the zoom does not jump.
            if(maxX > 0.4f*ScreenManager.GraphicsDevice.Viewport.Width)
            scale = maxX / (ScreenManager.GraphicsDevice.Viewport.Width * 0.8f);
            if (scale < maxY / (ScreenManager.GraphicsDevice.Viewport.Height * 0.8f))
            scale = maxY / (ScreenManager.GraphicsDevice.Viewport.Height * 0.8f);

            // Bottom is meanPos.Y plus the half-span and top is minus it, so world Y grows
            // downward like screen coordinates.
            lineBatch.SetProjection(Matrix.CreateOrthographicOffCenter(meanPos.X - ScreenManager.GraphicsDevice.Viewport.Width * scale, meanPos.X + ScreenManager.GraphicsDevice.Viewport.Width * scale, meanPos.Y + ScreenManager.GraphicsDevice.Viewport.Height * scale, meanPos.Y - ScreenManager.GraphicsDevice.Viewport.Height * scale, 0, 1));
			
            lineBatch.Begin();

			
            foreach (Actor a in world.Actors)
            {
                if (!a.Dead)
                    a.Draw(elapsedTime, lineBatch);
            }
			
            foreach (ParticleSystem ps in world.ParticleSystems)
            {
                if (ps.IsActive)
                    ps.Draw(lineBatch);
            }
			
			
            world.DrawWalls(lineBatch);
			
            lineBatch.End();

            spriteBatch.Begin();
            world.Starfield.Draw(spriteBatch, starTexture);
            spriteBatch.End();

            // Bloom covers the lines and the starfield drawn since BeginDraw; the HUD is drawn
            // after it and is not bloomed.
            if (WorldRules.NeonEffect)
            {
                bloomComponent.Draw(gameTime);
            }

			if (WorldRules.HUDOn)
				DrawHud(elapsedTime);
			

			
			// If the game is transitioning on or off, fade it out to black.
			if (TransitionPosition > 0)
				ScreenManager.FadeBackBufferToBlack(255 - TransitionAlpha);

   
		}
		
		void DrawHud(float elapsedTime)
		{
			
			spriteBatch.Begin();
			
				// Ships 0 to 3 get columns at x = 256 × (index + 1), that is 256, 512, 768 and
				// 1024, all at y 64.
				Vector2 position = new Vector2(128, 64);
				int dif = 256;
				for (int i = 0; i < world.Ships.Length; ++i)
					if (world.Ships[i].Playing)
					{
						string text;
						// Mode 2 shows ringTime rounded to two decimals; every other mode shows
						// Score.
						if (WorldRules.GameMode != 2)
							text = "Player " + (i + 1).ToString() + ": " + world.Ships[i].Score;
						else
							text = "Player " + (i + 1).ToString() + ": " + Math.Round(world.Ships[i].ringTime, 2);

						text = text + "\nBombs: " + world.Ships[i].bombs + "\nMultiplier: " + world.Ships[i].multiplier;

						float scale = 1f;
						Vector2 size = spriteFont.MeasureString(text) * scale;
						position.X = (float)(i + 1) * dif;
						spriteBatch.DrawString(spriteFont, text, position, world.Ships[i].Color, 0, Vector2.Zero, scale, SpriteEffects.None, 1);
					}
					else
					{
						string text = "Hold A to Join";

						float scale = 1f;
						Vector2 size = spriteFont.MeasureString(text) * scale;
						position.X = (float)(i + 1) * dif;
						spriteBatch.DrawString(spriteFont, text, position, world.Ships[i].Color, 0, Vector2.Zero, scale, SpriteEffects.None, 1);
					}
			
				
			// Text sits at songPos + songDif × n, all at x 128: the song name at y 600, L at 650,
			// S at 675 and the trial notice at 525.
			Vector2 songPos = new Vector2(128, 100);
			Vector2 songDif = new Vector2(0, 50);
            if (WorldRules.LoadedSongs.Count > 0)
            {
                if (validName)
                {
                    // DrawString throws when the name holds a character the sprite font cannot
                    // render; the flag then shows the placeholder until nextSong sets it again.
                    try
                    {
                        spriteBatch.DrawString(spriteFont, WorldRules.LoadedSongs[WorldRules.SongIndex].Name, songPos + songDif * 10, Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 1);
                    }
                    catch
                    {
                        validName = false;
                    }
                }
                else
                    spriteBatch.DrawString(spriteFont, "Song name: Invalid character", songPos + songDif * 10, Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 1);
            }
            else
                spriteBatch.DrawString(spriteFont, "Sample Studio Theme", songPos + songDif * 10, Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 1);

			if(WorldRules.Loop)
			{
			spriteBatch.DrawString(spriteFont, "L", songPos + songDif * 11, Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 1);
			}
			
			if(WorldRules.Shuffle)
			{
			spriteBatch.DrawString(spriteFont, "S", songPos + songDif * 11.5f, Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 1);
			}
			
			if(Guide.IsTrialMode)
				spriteBatch.DrawString(spriteFont, "For access to full music library and options, unlock full game!", songPos + songDif * 8.5f, Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 1);
				

            spriteBatch.End();

		}

        /// <summary>
        /// Handles MediaPlayer.ActiveSongChanged, subscribed in Initialize, so DrawHud tries the
        /// new song's name again.
        /// </summary>
        void nextSong(object sender, EventArgs e)
		{
			validName = true;
			songChanged = true;
		}
		
		/// <summary>
		/// Handles MediaPlayer.MediaStateChanged; reaching Playing arms the end-of-song check in
		/// Update.
		/// </summary>
		void mediaStateChanged(object sender, EventArgs e)
		{
			if(MediaPlayer.State == MediaState.Playing)
				songStarted = true;
		}
    }
}
