using System;
using System.IO;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Storage;
using System.Xml;

namespace Aria
{
    /// <summary>
    /// The high score screen.
    /// </summary>
    class HighScoreScreen : GameScreen
    {
        #region Fields

        // Displays the scores as shown in the high scores screen.
        string title = "";
        /// <summary>
        /// Each of these strings stays empty if there is no storage device or no saved file, so
        /// Draw then shows a blank popup.
        /// </summary>
        string columns = "";
        string rows = "";
        string standardScores = "";
        string kingOfRingScores = "";

        // Helps to determine which song the user is viewing highscores for.
        int songIndex;

        /// <summary>
        /// Loaded in LoadContent. Draw uses it, so it must be loaded before the first Draw.
        /// </summary>
        SpriteFont smallFont;

        #endregion

        #region Events

        /// <summary>
        /// Happens if the "ok" button is pressed.
        /// </summary>
        public event EventHandler<EventArgs> Accepted;

        /// <summary>
        /// Happens if the "cancel" button is pressed.
        /// </summary>
        public event EventHandler<EventArgs> Cancelled;

        #endregion

        #region Initialization


        /// <summary>
        /// Constructor.
        /// </summary>
        public HighScoreScreen(string songName, float songDuration, int index)
        {
            // As a popup, the screens underneath stay visible. Draw then dims them.
            IsPopup = true;

            TransitionOnTime = TimeSpan.FromSeconds(0.25);
            TransitionOffTime = TimeSpan.FromSeconds(0.25);

            songIndex = index;

            // With no connected storage device, nothing is read, and only the frame and blank text
            // are drawn.
            if (WorldRules.device.IsConnected)
            {
                // Gain access to the current high scores file.
                StorageContainer container = WorldRules.device.OpenContainer("AriaFiles");
                // container.Path is joined to the file name with no separator added, so the path
                // must already end in one for this check to find the file.
                if (System.IO.File.Exists(container.Path + "UserConfig.xml"))
                {
                    // Load and activate the XML document.
                    XmlDocument doc = new XmlDocument(); // loads the xml file to use.
                    // Whitespace is kept so the file's text nodes are loaded as written.
                    // NextSibling further down can then land on whitespace nodes as well as on the
                    // P elements.
                    doc.PreserveWhitespace = true;
                    FileStream fs = new FileStream(container.Path + "UserConfig.xml", FileMode.Open, FileAccess.Read);
                    XmlReader xmlReader = XmlReader.Create(fs);
                    try
                    {
                        doc.Load(xmlReader);
                    }
                    catch (XmlException)
                    {
                        // A file that is not well-formed is left as it is, and the popup shows
                        // only its frame, as with no device.
                        container.Dispose();
                        return;
                    }
                    finally
                    {
                        // The reader is closed before the stream, also when Load throws.
                        xmlReader.Close();
                        fs.Close();
                    }

                    // Initializes various variables and nodes based on the high score information.
                    XmlNode userConfig = doc.DocumentElement;
                    XmlNodeList songList = userConfig.SelectNodes("Songs/Song");
                    // If no song matches, the first song's scores are shown under the requested
                    // song's title: that song is the defaults' template, whose scores are empty.
                    // An empty Songs list leaves currentSong null, and the SelectSingleNode call
                    // below then throws.
                    XmlNode currentSong = songList[0];
                    foreach (XmlNode item in songList)
                    {
                        // A song matches only on both name and exact duration, compared as floats.
                        // A duration saved with different rounding never matches. When several
                        // songs match, the last one wins.
                        if ((item.SelectSingleNode("Name").InnerText == songName) && (Convert.ToSingle(item.SelectSingleNode("Duration").InnerText) == songDuration))
                        {
                            currentSong = item;
                        }
                    }

                    title = "Song: " + songName;
                    columns = "Standard                     King Of The Ring";
                    // Each player label is followed by four newlines, which lines it up with the
                    // score blocks. This only holds while each P block has three scores plus a
                    // blank line.
                    rows = "1 Player\n\n\n\n2 Player\n\n\n\n3 Player\n\n\n\n4 Player";

                    XmlNode currentPlayerList = currentSong.SelectSingleNode("HighScores/Standard/P1");
                    // The loop starts at P1 and walks the siblings that follow it, so P2 to P4
                    // must come after P1 in the file. Siblings with no child nodes are skipped.
                    while (currentPlayerList != null)
                    {
                        if (currentPlayerList.HasChildNodes)
                        {
                            XmlNodeList scoreList = currentPlayerList.SelectNodes("Score");
                            foreach (XmlNode item in scoreList)
                            {
                                standardScores += item.SelectSingleNode("Name").InnerText + ": " + item.SelectSingleNode("Score").InnerText + "\n";
                            }
                            // This blank line separates one player-count block from the next,
                            // matching the spacing of the row labels.
                            standardScores += "\n";
                        }

                        currentPlayerList = currentPlayerList.NextSibling;
                    }

                    currentPlayerList = currentSong.SelectSingleNode("HighScores/KingOfTheRing/P1");
                    while (currentPlayerList != null)
                    {
                        if (currentPlayerList.HasChildNodes)
                        {
                            XmlNodeList scoreList = currentPlayerList.SelectNodes("Score");
                            foreach (XmlNode item in scoreList)
                            {
                                kingOfRingScores += item.SelectSingleNode("Name").InnerText + ": " + item.SelectSingleNode("Score").InnerText + "\n";
                            }
                            kingOfRingScores += "\n";
                        }

                        currentPlayerList = currentPlayerList.NextSibling;
                    }

                    // The container is disposed only after all reading is done. The path built
                    // from it is no longer used after this point.
                    container.Dispose();
                }

                else
                {
                    container.Dispose();
                    // When there is no saved file, a default config is created. The popup still
                    // shows empty scores this time, since nothing is read after the reset.
                    OptionsMenuScreen.ResetConfig();
                }
            }
        }


        /// <summary>
        /// Load graphics content.
        /// </summary>
        public override void LoadContent()
        {
            smallFont = ScreenManager.Game.Content.Load<SpriteFont>("Fonts/retroSmall");
        }


        #endregion

        #region Handle Input


        /// <summary>
        /// Responds to user input, accepting or cancelling the message box.
        /// </summary>
        public override void HandleInput(InputState input)
        {
            if (input.MenuSelect)
            {
                if (Accepted != null)
                    Accepted(this, EventArgs.Empty);
                ExitScreen();
            }
            else if(input.MenuCancel)
            {
                if (Cancelled != null)
                    Cancelled(this, EventArgs.Empty);
                ExitScreen();
            }
            else if (input.MenuRight)
            {
                // Right moves to the next song and wraps from the last song to the first. A new
                // screen is pushed for it, then this one exits, so only one popup stays open.
                if(songIndex < (WorldRules.LoadedSongs.Count - 1))
                    ScreenManager.AddScreen(new HighScoreScreen(WorldRules.LoadedSongs[songIndex + 1].Name, Convert.ToSingle(WorldRules.LoadedSongs[songIndex + 1].Duration.TotalSeconds), (songIndex + 1)));
                else
                    ScreenManager.AddScreen(new HighScoreScreen(WorldRules.LoadedSongs[0].Name, Convert.ToSingle(WorldRules.LoadedSongs[0].Duration.TotalSeconds), 0));
                ExitScreen();
            }
            else if (input.MenuLeft)
            {
                // Left wraps from the first song to the last. An empty LoadedSongs list makes the
                // index lookup throw.
                if (songIndex > 0)
                    ScreenManager.AddScreen(new HighScoreScreen(WorldRules.LoadedSongs[songIndex - 1].Name, Convert.ToSingle(WorldRules.LoadedSongs[songIndex - 1].Duration.TotalSeconds), (songIndex - 1)));
                else
                    ScreenManager.AddScreen(new HighScoreScreen(WorldRules.LoadedSongs[WorldRules.LoadedSongs.Count - 1].Name, Convert.ToSingle(WorldRules.LoadedSongs[WorldRules.LoadedSongs.Count - 1].Duration.TotalSeconds), (WorldRules.LoadedSongs.Count - 1)));
                ExitScreen();
            }
        }


        #endregion

        #region Draw


        /// <summary>
        /// Draws the message box.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            // Darken down any other screens that were drawn beneath the popup.
            ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 2 / 3);

            // Establish a position for our message.
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            Vector2 titlePosition = new Vector2(viewport.Width / 4, viewport.Height / 5);
            // Offsets are measured in line spacings of the main font, so the layout scales with
            // that font and not with smallFont.
            Vector2 columnPosition = new Vector2(viewport.Width / 4, titlePosition.Y + ScreenManager.Font.LineSpacing * 1.5F);
            Vector2 rowPosition = new Vector2(viewport.Width / 7, columnPosition.Y + ScreenManager.Font.LineSpacing * 1F);
            Vector2 scorePosition = new Vector2(viewport.Width * 2 / 9, titlePosition.Y + ScreenManager.Font.LineSpacing * 2.5F);
            Vector2 kingPosition = new Vector2(viewport.Width / 2f, titlePosition.Y + ScreenManager.Font.LineSpacing * 2.5F);

            // Text color.
            Color color = new Color(255, 255, 255, TransitionAlpha);

            // Size/position of the popup background area.
            Rectangle background = new Rectangle(viewport.Width / 5, viewport.Height / 5, viewport.Width - (2 * viewport.Width / 5), viewport.Height - (2 * viewport.Height / 5));
            // This enlarges the central box by 20% on each axis while keeping it centred. Example:
            // on a 1280-wide viewport, the box goes from X 256 and width 768 to X 180 and width
            // 921.
            background.X -= (int)(0.1F * background.Width);
            background.Y -= (int)(0.1F * background.Height);
            background.Width += (int)(0.2F * background.Width);
            background.Height += (int)(0.2F * background.Height);
            Rectangle borderBackground = new Rectangle(background.X - 1, background.Y - 1, background.Width + 2, background.Height + 2);
            
            // Draw the background rectangle.
            ScreenManager.DrawRectangle(borderBackground, new Color(128, 128, 128, (int)(192 * TransitionAlpha / 255f)));
            ScreenManager.DrawRectangle(background, new Color(0, 0, 0, (int)(232 * TransitionAlpha / 255f)));

            // Draw the scores.
            ScreenManager.SpriteBatch.Begin();
            // DrawString throws on characters the font lacks, which can happen with song names.
            // The title is then replaced with a fixed message and drawn again.
            try
            {
                ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, title, titlePosition, color);
            }
            catch
            {
                title = "                   -Sorry, unsupported characters present";
                ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, title, titlePosition, color);
            }
            ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, columns, columnPosition, color);
            ScreenManager.SpriteBatch.DrawString(smallFont, rows, rowPosition, color);
            ScreenManager.SpriteBatch.DrawString(smallFont, standardScores, scorePosition, color);
            ScreenManager.SpriteBatch.DrawString(smallFont, kingOfRingScores, kingPosition, color);
            ScreenManager.SpriteBatch.End();
        }


        #endregion
    }
}
