/*
 * Shows a popup after a round with each playing ship's score or time and their total, and records
 * that total in a per-song high score table kept in UserConfig.xml on the storage device. The two
 * constructors differ only in whether the values are integer scores (gameType 1, the "Standard"
 * table) or float times (gameType 2, the "KingOfTheRing" table); both store four values and their
 * sum. On the first Update in which a gamer is signed in, checkHighScore runs once: it finds or
 * appends the song's entry, ranks the total in the table for the current player count, saves the
 * file and keeps the entry in thisSong. The high score entry's text follows sign-in and ranking
 * state, and selecting it opens HighScoreScreen from thisSong or else shows the sign-in guide. The
 * other entries close the popup or, after confirmation, load the main menu.
 */
using System;
using System.IO;
using System.Xml;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Media;

namespace Aria
{
    /// <summary>
    /// Marked as a popup, so the screens beneath stay drawn and Draw darkens them.
    /// </summary>
    class PostGameMenuScreen : MenuScreen
    {
        #region Fields
        Texture2D titleTexture;
        SpriteFont spriteFont;
        Song song;

        /// <summary>
        /// 1 for integer scores saved under Standard, 2 for float times saved under KingOfTheRing;
        /// set by whichever constructor ran.
        /// </summary>
        int gameType;

        World world;
        /// <summary>
        /// Slots 0 to 3 hold each ship's value by ship index and slot 4 their sum, which is the
        /// value ranked in the high score table and drawn as the total.
        /// </summary>
        float[] gameScores = new float[5];
        int songIndex;

        /// <summary>
        /// Latches true once any gamer is signed in and is never reset.
        /// </summary>
        bool signedIn = false;
        /// <summary>
        /// Marks that checkHighScore has already run, so the save file is touched at most once per
        /// screen.
        /// </summary>
        bool previousSignedIn = false;

        /// <summary>
        /// Its text is set on every Update from the sign-in and high score state.
        /// </summary>
        MenuEntry highScoreMenuEntry = new MenuEntry(string.Empty);
        MenuEntry nextSongMenuEntry = new MenuEntry("Next Song");
        MenuEntry exitMenuEntry = new MenuEntry("Return to Main Menu");

        /// <summary>
        /// Set to 1 when the total was placed in the table; otherwise stays 0.
        /// </summary>
        int highScore = 0;
        /// <summary>
        /// Song element of the loaded document that was matched or appended; stays null when
        /// storage is disconnected or no file existed, which keeps the high score entry from
        /// opening HighScoreScreen.
        /// </summary>
        XmlNode thisSong = null;
        #endregion

        /// <summary>
        /// Contructor.
        /// </summary>
        public PostGameMenuScreen(int songIndex, int p1, int p2, int p3, int p4, World world)
        {
            this.songIndex = songIndex;
            // The song's Name and Duration are what identify its entry in the saved file.
            song = WorldRules.LoadedSongs[songIndex];
            gameScores[0] = p1;
            gameScores[1] = p2;
            gameScores[2] = p3;
            gameScores[3] = p4;
            // Example: scores 10, 20, 0 and 5 give a total of 35 in slot 4.
            gameScores[4] = p1 + p2 + p3 + p4;
            gameType = 1;
            this.world = world;

            nextSongMenuEntry.Selected += NextSongMenuEntrySelected;
            highScoreMenuEntry.Selected += HighScoreMenuEntrySelected;
            exitMenuEntry.Selected += ExitMenuEntrySelected;

            // Sets the flag early, but checkHighScore still waits for the first Update.
            if (Gamer.SignedInGamers.Count > 0)
                signedIn = true;

            // Entry order is menu order, so the high score entry comes first.
            MenuEntries.Add(highScoreMenuEntry);
            MenuEntries.Add(nextSongMenuEntry);
            MenuEntries.Add(exitMenuEntry);

            IsPopup = true;
        }

        /// <summary>
        /// Same setup as the integer constructor except the values are times and gameType is 2.
        /// </summary>
        public PostGameMenuScreen(int songIndex, float t1, float t2, float t3, float t4, World world)
        {
            this.songIndex = songIndex;
            song = WorldRules.LoadedSongs[songIndex];
            gameScores[0] = t1;
            gameScores[1] = t2;
            gameScores[2] = t3;
            gameScores[3] = t4;
            gameScores[4] = t1 + t2 + t3 + t4;
            gameType = 2;
            this.world = world;

            nextSongMenuEntry.Selected += NextSongMenuEntrySelected;
            highScoreMenuEntry.Selected += HighScoreMenuEntrySelected;
            exitMenuEntry.Selected += ExitMenuEntrySelected;

            if (Gamer.SignedInGamers.Count > 0)
                signedIn = true;

            MenuEntries.Add(highScoreMenuEntry);
            MenuEntries.Add(nextSongMenuEntry);
            MenuEntries.Add(exitMenuEntry);

            IsPopup = true;
        }


        /// <summary>
        /// Loads graphics content for this screen. This uses the shared ContentManager
        /// provided by the Game class, so the content will remain loaded forever.
        /// Whenever a subsequent screen tries to load this same content,
        /// it will just get back another reference to the already loaded data.
        /// </summary>
        public override void LoadContent()
        {
            titleTexture = ScreenManager.Game.Content.Load<Texture2D>("Textures/title");
            spriteFont = ScreenManager.Game.Content.Load<SpriteFont>("Fonts/retroSmall");

            base.LoadContent();
        }

        /// <summary>
        /// Does nothing when the storage device is disconnected. Otherwise it looks for a Song
        /// whose Name and Duration text match the current song and ranks the total there, or, once
        /// the last Song is passed with no match, appends a new Song; either way the whole document
        /// is written back.
        /// </summary>
        private void checkHighScore()
        {
            if (WorldRules.device.IsConnected)
            {
                StorageContainer container = WorldRules.device.OpenContainer("AriaFiles");
                if (File.Exists(container.Path + "UserConfig.xml"))
                {
                    XmlDocument xml = new XmlDocument();
                    // Keeps whitespace nodes so the saved file retains its layout.
                    xml.PreserveWhitespace = true;

                    FileStream fs = new FileStream(container.Path + "UserConfig.xml", FileMode.Open, FileAccess.Read);
                    XmlReader reader = XmlReader.Create(fs);
                    xml.Load(reader);
                    reader.Close();
                    fs.Close();

                    XmlNode root = xml.DocumentElement;
                    XmlNodeList songList = root.SelectNodes("Songs/Song");
                    XmlNode current = songList[0];
                    foreach (XmlNode song in songList)
                    {
                        // Duration is matched as the text of TotalSeconds.ToString(), so the
                        // stored text must have been written with the same formatting.
                        if (song.SelectSingleNode("Name").InnerText == this.song.Name
                            && song.SelectSingleNode("Duration").InnerText == this.song.Duration.TotalSeconds.ToString())
                        {
                            current = song;

                            string mode;
                            if (gameType == 1)
                                mode = "Standard";
                            else
                                mode = "KingOfTheRing";

                            // The table is chosen by mode and by how many ships played; two
                            // players in KingOfTheRing, for example, read
                            // HighScores/KingOfTheRing/P2/Score.
                            XmlNodeList hsList = current.SelectNodes("HighScores/" + mode + "/P" + world.playingShips.Count + "/Score");
                            XmlNode removedScore = null;

                            // Entries are kept highest first: the total goes in at the first entry
                            // it strictly beats, and each later entry takes the one above it, so
                            // the last falls off. Example: 500, 300, 100 with a total of 300 skips
                            // the tied 300 and becomes 500, 300, 300, dropping 100.
                            foreach (XmlNode score in hsList)
                            {
                                if (removedScore == null)
                                {
                                    if (Convert.ToSingle(score.SelectSingleNode("Score").InnerText) < gameScores[4])
                                    {
                                        highScore = 1;
                                        // Deep copy taken before overwriting, so it still holds
                                        // the displaced entry for the next position.
                                        removedScore = score.CloneNode(true);
                                        score.SelectSingleNode("Score").InnerText = gameScores[4].ToString();

                                        String name = "";
                                        // The name is the gamertag of the signed-in gamer whose
                                        // playing ship has the highest individual value; starting
                                        // at 0 means a value of 0 or less never qualifies, leaving
                                        // the name empty.
                                        float topScore = 0;
                                        foreach (SignedInGamer g in Gamer.SignedInGamers)
                                        {
                                            for (int i = 0; i < 4; i++)
                                                if (g.PlayerIndex == world.Ships[i].PlayerIndex && world.Ships[i].Playing
                                                   && gameScores[i] > topScore)
                                                {
                                                    name = g.Gamertag;
                                                    topScore = gameScores[i];
                                                }
                                        }
                                        score.SelectSingleNode("Name").InnerText = name;
                                    }
                                }
                                else
                                {
                                    // This entry takes the one pushed down from above, and its old
                                    // contents become the next entry to push down.
                                    XmlNode removeTemp = score.CloneNode(true);
                                    score.InnerXml = removedScore.InnerXml;
                                    removedScore = removeTemp;
                                }
                            }

                            // Kept for HighScoreScreen even when the total did not place.
                            thisSong = current;

                            XmlWriter writer = XmlWriter.Create(container.Path + "UserConfig.xml");
                            xml.Save(writer);
                            writer.Close();

                            // Ends the scan so the append branch below cannot also run for this
                            // game.
                            break;
                        }
                        else if (songList[songList.Count - 1].Equals(song))
                        {
                            // Only reached when no earlier song matched, so the song is new. A
                            // deep copy of the first song, the defaults' template with empty
                            // scores, supplies the HighScores layout before its name and
                            // duration are overwritten.
                            current = songList[0].CloneNode(true);
                            root.SelectSingleNode("Songs").AppendChild(current);
                            current.SelectSingleNode("Name").InnerText = this.song.Name;
                            current.SelectSingleNode("Duration").InnerText = this.song.Duration.TotalSeconds.ToString();

                            string mode;
                            if (gameType == 1)
                                mode = "Standard";
                            else
                                mode = "KingOfTheRing";

                            // Only the first entry of the copied table receives the total.
                            XmlNodeList hsList = current.SelectNodes("HighScores/" + mode + "/P" + world.playingShips.Count + "/Score");
                            hsList[0].SelectSingleNode("Score").InnerText = gameScores[4].ToString();

                            String name = "";
                            float topScore = 0;
                            foreach (SignedInGamer g in Gamer.SignedInGamers)
                            {
                                for (int i = 0; i < 4; i++)
                                    if (g.PlayerIndex == world.Ships[i].PlayerIndex && world.Ships[i].Playing
                                       && gameScores[i] > topScore)
                                    {
                                        name = g.Gamertag;
                                        topScore = gameScores[i];
                                    }
                            }
                            hsList[0].SelectSingleNode("Name").InnerText = name;

                            // A newly added song always counts as a high score.
                            highScore = 1;

                            thisSong = current;

                            XmlWriter writer = XmlWriter.Create(container.Path + "UserConfig.xml");
                            xml.Save(writer);
                            writer.Close();
                        }
                    }
                    container.Dispose();
                }
                else
                {
                    container.Dispose();
                    // With no saved file the config is reset instead, and since this method runs
                    // only once per screen, this game's total is not stored.
                    OptionsMenuScreen.ResetConfig();
                }
            }
        }

        /// <summary>
        /// The first Update with a signed-in gamer runs checkHighScore once; the entry text is then
        /// refreshed every frame.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            if (Gamer.SignedInGamers.Count > 0)
                signedIn = true;

            if (!previousSignedIn && signedIn)
            {
                previousSignedIn = true;
                checkHighScore();
            }

            if (signedIn)
            {
                if (highScore > 0)
                {
                    highScoreMenuEntry.Text = "High Score!";
                }
                else
                {
                    highScoreMenuEntry.Text = "View High Scores";
                }
            }
            else
                highScoreMenuEntry.Text = "You must sign in!";
        }

        #region Nonupdate functions

        //Cancels this screen.
        protected override void OnCancel()
        {
            ExitScreen();
        }

        /// <summary>
        /// Event handler for when the Next Song menu entry is selected.
        /// </summary>
        void NextSongMenuEntrySelected(object sender, EventArgs e)
        {
            // Closes the popup exactly as OnCancel does.
            ExitScreen();
        }

        /// <summary>
        /// Event handler for when the High Score Display menu entry is selected.
        /// </summary>
        void HighScoreMenuEntrySelected(object sender, EventArgs e)
        {
            // thisSong is null when storage was unavailable, so even a signed-in player reaches
            // the sign-in guide in that case.
            if (signedIn == true && thisSong != null)
            {
                HighScoreScreen hs = new HighScoreScreen(thisSong.SelectSingleNode("Name").InnerText,
                   Convert.ToSingle(thisSong.SelectSingleNode("Duration").InnerText.ToString()), songIndex);
                
                ScreenManager.AddScreen(hs);
            }
            else
            {
                // Opens the Guide's sign-in panel for one player, without limiting it to online
                // profiles.
                Guide.ShowSignIn(1, false);
            }
        }

        /// <summary>
        /// Event handler for when the Return to Main Menu menu entry is selected.
        /// </summary>
        void ExitMenuEntrySelected(object sender, EventArgs e)
        {
            // Leaving needs confirmation; only Accepted is handled, so declining leaves this popup
            // open.
            MessageBoxScreen confirmExitMessageBox = new MessageBoxScreen(
                "Are you sure?");

            confirmExitMessageBox.Accepted += QuitMessageBoxAccepted;

            ScreenManager.AddScreen(confirmExitMessageBox);
        }

        void QuitMessageBoxAccepted(object sender, EventArgs e)
        {
            LoadingScreen.Load(ScreenManager, LoadMainMenuScreen, false);
        }

        void LoadMainMenuScreen(object sender, EventArgs e)
        {
            // The background is added first so the main menu is drawn above it.
            ScreenManager.AddScreen(new BackgroundScreen());
            ScreenManager.AddScreen(new MainMenuScreen());
        }
        #endregion

        /// <summary>
        /// Draw.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            // Darken down any other screens that were drawn beneath the popup.
            ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 15 / 16);

            // Center the title text in the viewport.
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            Vector2 viewportSize = new Vector2(viewport.Width, viewport.Height);
            // Centered horizontally, 18% down the viewport; a 720-pixel-high viewport gives Y =
            // 129.6, and the next line scales that by one minus TransitionPosition squared, so 0.5
            // gives 97.2 and 1 reaches the top edge.
            Vector2 titlePosition = new Vector2((viewportSize.X - titleTexture.Width) / 2f,
                                                viewportSize.Y * .18f);

            // Animate the title.
            titlePosition.Y -= (float)Math.Pow(TransitionPosition, 2) * titlePosition.Y;
            Color titleColor = Color.White;

            // Draw the scores.
            ScreenManager.SpriteBatch.Begin();

            // Draw the player times.
            Vector2 scoresPosition = new Vector2(128, 64);

            // Ship i is drawn at X = (i + 1) * 256 on the row Y = 64, giving 256, 512, 768 and
            // 1024 for four ships.
            int spacing = 256;
            for (int i = 0; i < world.Ships.Length; i++)
            {
                string score = "";
                // A ship that is not playing draws an empty string but keeps its column. Rounding
                // to two decimals follows WorldRules.GameMode, not gameType.
                if (world.Ships[i].Playing)
                    if (WorldRules.GameMode != 2)
                        score = "Player " + (i + 1) + ": " + gameScores[i];
                    else
                        score = "Player " + (i + 1) + ": " + Math.Round(gameScores[i], 2);
                float s = 1f;
                Vector2 distance = spriteFont.MeasureString(score) * s;
                scoresPosition.X = (i + 1) * spacing;
                ScreenManager.SpriteBatch.DrawString(spriteFont, score, scoresPosition, world.Ships[i].Color, 0, Vector2.Zero, s, SpriteEffects.None, 1);
            }

            // The total uses the same GameMode rule as the player values and sits below the first
            // column.
            if (WorldRules.GameMode != 2)
            {
                ScreenManager.SpriteBatch.DrawString(spriteFont, "Total: " + gameScores[4],
                    new Vector2(spacing, 256),
                    Color.Yellow, 0, Vector2.Zero, 1f, SpriteEffects.None, 1);
            }
            else
            {
                ScreenManager.SpriteBatch.DrawString(spriteFont, "Total: " + Math.Round(gameScores[4], 2),
                    new Vector2(spacing, 256),
                    Color.Yellow, 0, Vector2.Zero, 1f, SpriteEffects.None, 1);
            }

            // The title fades in and out with the transition through its alpha.
            ScreenManager.SpriteBatch.Draw(titleTexture, titlePosition,
                                           new Color(titleColor.R, titleColor.G,
                                                     titleColor.B, TransitionAlpha));
            ScreenManager.SpriteBatch.End();

            base.Draw(gameTime);
        }

    }
}
