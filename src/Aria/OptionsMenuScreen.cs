/*
 * Presents the options menu, whose entries cycle the game mode, open the music, graphics and game
 * play sub-screens, and save, load or reset a per-gamer XML settings file kept in a storage
 * container. Save, load and reset each start the asynchronous storage device selector from an
 * event handler, raise a flag for that action and keep the pending call in the shared result
 * field. Update polls that handle every frame, ends the selector into WorldRules.device and, if a
 * device was chosen, runs SaveConfig, LoadConfig or ResetConfig. Settings move between the static
 * WorldRules fields and matching element paths under a Players/Player node of UserConfig.xml.
 * ResetConfig rebuilds that file from an embedded defaults document, and save and load call it
 * when no file exists yet.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;
using System.Xml;

namespace Aria
{
    /// <summary>
    /// The menu handlers only raise flags or push other screens. The storage and XML work runs
    /// later, from Update, on the frame the device selector reports completion, so none of it runs
    /// inside a menu event.
    /// </summary>
    internal class OptionsMenuScreen : MenuScreen
    {
        /// <summary>
        /// One handle is shared by all three pending flags below. Update tests each raised flag
        /// against whichever selector request was started last.
        /// </summary>
        System.IAsyncResult result;
        /// <summary>
        /// The three flags are raised by the select handlers. Update clears each one once its
        /// selector result has been ended, whether or not a device was chosen.
        /// </summary>
        bool saveSettings = false;
        bool loadSettings = false;
        bool resetSettings = false;
        MenuEntry musicMenuEntry = new MenuEntry("Music Options");
        MenuEntry graphicsMenuEntry = new MenuEntry("Graphics Options");
        MenuEntry gamePlayMenuEntry = new MenuEntry("Game Play Options");
        /// <summary>
        /// The text starts empty. Update fills it in every frame from the gameMode name table, so
        /// it never shows a stale mode.
        /// </summary>
        MenuEntry gameModeMenuEntry = new MenuEntry(String.Empty);
        MenuEntry saveConfigMenuEntry = new MenuEntry("Save User Settings");
        MenuEntry loadConfigMenuEntry = new MenuEntry("Load User Settings");
        MenuEntry resetGameDataMenuEntry = new MenuEntry("Reset Game Data");
        /// <summary>
        /// Display names are indexed by WorldRules.GameMode. The array length sets the wrap-around
        /// point of both step handlers, so adding a name here adds a selectable mode.
        /// </summary>
        static string[] gameMode = new string[] { "Trial", "Standard", "King of the ring", "Free" };

        /// <summary>
        /// Holds the PlayerIndex, cast to int, of the gamer who chose save or load. It is -1 until
        /// a PlayerEventArgs arrives; a cast PlayerIndex is never negative, so in that case no
        /// signed-in gamer matches and the gamertag used in the file stays empty.
        /// </summary>
        int player = -1;

        /// <summary>
        /// Wires every entry's events before adding the entries. The game play entry is shown at
        /// start only when the mode already in WorldRules equals GameMode.Team, the same rule the
        /// step handlers apply afterward.
        /// </summary>
        public OptionsMenuScreen()
        {
            // Catch menu option events
            gameModeMenuEntry.Selected += new EventHandler<PlayerEventArgs>(GameModeMenuEntrySelected);
            gameModeMenuEntry.Decremented += new EventHandler<EventArgs>(GameModeMenuEntryDecremented);
            // Incrementing uses the same handler as selecting, so pressing select and stepping
            // right both advance the mode by exactly one.
            gameModeMenuEntry.Incremented += new EventHandler<EventArgs>(GameModeMenuEntrySelected);
            musicMenuEntry.Selected += new EventHandler<PlayerEventArgs>(MusicMenuEntrySelected);
            graphicsMenuEntry.Selected += new EventHandler<PlayerEventArgs>(GraphicsMenuEntrySelected);
            gamePlayMenuEntry.Selected += new EventHandler<PlayerEventArgs>(GameSettingsMenuEntrySelected);
            saveConfigMenuEntry.Selected += new EventHandler<PlayerEventArgs>(SaveConfigMenuEntrySelected);
            loadConfigMenuEntry.Selected += new EventHandler<PlayerEventArgs>(LoadConfigMenuEntrySelected);
            resetGameDataMenuEntry.Selected += new EventHandler<PlayerEventArgs>(ResetGameDataMenuEntrySelected);

            // Add all the options
            MenuEntries.Add(gameModeMenuEntry);
            // The order of these adds is the on-screen order. When present, the game play entry is
            // appended after them, here and in both step handlers.
            MenuEntries.Add(musicMenuEntry);
            MenuEntries.Add(graphicsMenuEntry);
            MenuEntries.Add(saveConfigMenuEntry);
            MenuEntries.Add(loadConfigMenuEntry);
            MenuEntries.Add(resetGameDataMenuEntry);
            if (WorldRules.GameMode == GameMode.Team)
                MenuEntries.Add(gamePlayMenuEntry);
        }

        /// <summary>
        /// Runs the base screen update first, then refreshes the mode label. After that it
        /// completes each pending save, load or reset whose selector call has finished; each runs
        /// at most once per request because its flag is cleared in the same frame.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
            // Rebuilt every frame so the label follows WorldRules.GameMode after either step
            // handler or a load runs.
            gameModeMenuEntry.Text = "Game Mode : " + gameMode[WorldRules.GameMode];
            // IsCompleted is read only after the flag test succeeds. result stays null until the
            // first selector request, and the short-circuit && keeps that read away from a null
            // handle.
            if (saveSettings && result.IsCompleted)
            {
                //This operation will not block as it is already completed
                WorldRules.device = Guide.EndShowStorageDeviceSelector(result);
                //The user might have selected nothing, so check for it
                if (WorldRules.device != null)
                {
                    // SaveConfig uses the player field captured by the select handler to choose
                    // which Player node in the file to update.
                    SaveConfig();
                }
                // Cleared even when the user picked no device, so a cancelled selector leaves
                // nothing pending and the entry can be chosen again.
                saveSettings = false;
            }
            if (loadSettings && result.IsCompleted)
            {
                //This operation will not block as it is already completed
                WorldRules.device = Guide.EndShowStorageDeviceSelector(result);
                //The user might have selected nothing, so check for it
                if (WorldRules.device != null)
                {
                    // LoadConfig also reads the player field, and reports defaults when that
                    // gamer's node is not found.
                    LoadConfig();
                }
                loadSettings = false;
            }
            if (resetSettings && result.IsCompleted)
            {
                //This operation will not block as it is already completed
                WorldRules.device = Guide.EndShowStorageDeviceSelector(result);
                //The user might have selected nothing, so check for it
                if (WorldRules.device != null)
                {
                    // No player is recorded for a reset because ResetConfig replaces the whole
                    // file, every gamer's node included.
                    ResetConfig();
                }
                resetSettings = false;
            }
        }

        /// <summary>
        /// Steps the mode forward and keeps the game play entry in step with it: the entry is added
        /// when the new mode equals GameMode.Team and removed when it does not.
        /// </summary>
        private void GameModeMenuEntrySelected(object sender, EventArgs e)
        {
            // Wraps with the modulo: with four names, mode 3 becomes (3 + 1) % 4 = 0 and mode 1
            // becomes 2.
            WorldRules.GameMode = (WorldRules.GameMode + 1) % gameMode.Length;
            if (WorldRules.GameMode == GameMode.Team)
                MenuEntries.Add(gamePlayMenuEntry);
            else if (MenuEntries.Contains(gamePlayMenuEntry))
            {
                // Contains guards the removal, so stepping between two modes that both differ from
                // Team leaves the list as it was.
                MenuEntries.Remove(gamePlayMenuEntry);
            }
        }

        /// <summary>
        /// Mirror of the forward step, moving the mode back by one and applying the same add or
        /// remove of the game play entry.
        /// </summary>
        private void GameModeMenuEntryDecremented(object sender, EventArgs e)
        {
            // Decrementing below zero wraps to the last index: mode 0 becomes -1 and is then
            // replaced by gameMode.Length - 1 = 3.
            WorldRules.GameMode--;
            if (WorldRules.GameMode < 0)
                WorldRules.GameMode = gameMode.Length - 1;
            // Same entry bookkeeping as the forward step, so the game play entry follows the mode
            // in either direction.
            if (WorldRules.GameMode == GameMode.Team)
                MenuEntries.Add(gamePlayMenuEntry);
            else if (MenuEntries.Contains(gamePlayMenuEntry))
            {
                MenuEntries.Remove(gamePlayMenuEntry);
            }
        }

        private void MusicMenuEntrySelected(object sender, EventArgs e)
        {
            // A new music options screen is created and added through the screen manager each time
            // the entry is selected.
            ScreenManager.AddScreen(new MusicMenuScreen());
        }

        private void GraphicsMenuEntrySelected(object sender, EventArgs e)
        {
            // A new graphics options screen is created on each selection, the same way as the
            // music entry.
            ScreenManager.AddScreen(new GraphicsMenuScreen());
        }

        private void GameSettingsMenuEntrySelected(object sender, EventArgs e)
        {
            // This entry is reachable only while it is in the menu list, which the constructor and
            // step handlers tie to GameMode.Team.
            ScreenManager.AddScreen(new GameSettingsMenuScreen());
        }

        /// <summary>
        /// Starts the device selector without waiting and records who asked. The as cast leaves the
        /// player field unchanged when the event args are not PlayerEventArgs.
        /// </summary>
        private void SaveConfigMenuEntrySelected(object sender, EventArgs e)
        {
            // With a null callback and null state, completion is observed only by Update polling
            // result.IsCompleted.
            result = Guide.BeginShowStorageDeviceSelector(null, null);
            PlayerEventArgs args = e as PlayerEventArgs;
            if (args != null)
                player = args.player;
            // Update picks this up on a later frame, once the selector has finished.
            saveSettings = true;
        }

        /// <summary>
        /// Writes the current WorldRules values into the requesting gamer's Player node and saves
        /// the whole document back to UserConfig.xml. If the file is missing it writes the defaults
        /// file instead and saves none of the current values. WorldRules.device must already be set
        /// by Update, and nothing happens while the device is disconnected.
        /// </summary>
        private void SaveConfig()
        {
            //Open a storage container.
            if (WorldRules.device.IsConnected)
            {
                // The container is disposed on both branches below: after the write here, or
                // before ResetConfig opens its own container with the same name.
                StorageContainer container = WorldRules.device.OpenContainer("AriaFiles");
                if (System.IO.File.Exists(container.Path + "UserConfig.xml"))
                {
                    //Set the song index to zero so that a song is not
                    //required to be played.
                    WorldRules.SongIndex = 0;
                    XmlDocument xmldoc = new XmlDocument();
                    // Whitespace text nodes are kept as read, so the layout of the file survives
                    // the rewrite and only the edited values change.
                    xmldoc.PreserveWhitespace = true;
                    //read the xmlfile
                    FileStream inFile = new FileStream(container.Path + "UserConfig.xml", FileMode.Open, FileAccess.Read);
                    // The reader and stream are closed before the write at the end of this branch
                    // opens the same path for writing.
                    XmlReader xmlr = XmlTextReader.Create(inFile);
                    xmldoc.Load(xmlr);
                    xmlr.Close();
                    inFile.Close();

                    XmlNode root = xmldoc.DocumentElement;
                    // These are all Player elements under Players. list[0] is the starting node
                    // and is kept when the gamer search in the try block fails partway.
                    XmlNodeList list = root.SelectNodes("Players/Player");
                    XmlNode Player = list[0];
                    // Any exception in this block, such as a Player without a GamerTag child, is
                    // swallowed. Player then keeps whatever node it held at that point, which is
                    // list[0] if nothing was assigned yet.
                    try
                    {
                        // Stays empty when no signed-in gamer has the recorded index. In that case
                        // a Player whose GamerTag text is empty is matched, or a new node is
                        // created with an empty tag.
                        string GamerTag = "";
                        // Translates the recorded controller index into the gamertag that serves
                        // as the key of each Player node in the file.
                        foreach (SignedInGamer gamer in SignedInGamer.SignedInGamers)
                        {
                            if ((int)gamer.PlayerIndex == player)
                                GamerTag = gamer.Gamertag;
                        }
                        // Walks the Player nodes in document order. The first node whose GamerTag
                        // text equals the tag wins and ends the loop.
                        foreach (XmlNode player in list)
                        {
                            //Load the gamer's settings
                            if (player.SelectSingleNode("GamerTag").InnerText == GamerTag)
                            {
                                Player = player;
                                break;
                            }
                            //check if the player is the last player on the list, if so, add the user.
                            if (list[list.Count - 1].Equals(player))
                            {
                                // When the last node does not match either, a deep copy of it is
                                // appended under Players with the new tag. A new gamer therefore
                                // starts from the last stored gamer's values before the writes
                                // below overwrite them. Example: with nodes for gamers A and B, a
                                // third gamer C gets a copy of B's node.
                                Player = player.CloneNode(true);
                                root.SelectSingleNode("Players").AppendChild(Player);
                                Player.SelectSingleNode("GamerTag").InnerText = GamerTag;
                            }
                        }
                    }
                    catch
                    {}
                    //Store the music settings.
                    Player.SelectSingleNode("MusicOptions/Loop").InnerText = WorldRules.Loop.ToString();
                    // Values are written with ToString, and LoadConfig parses them back with
                    // Convert using the same current culture, so every path written here must
                    // match its read path there.
                    Player.SelectSingleNode("MusicOptions/Shuffle").InnerText = WorldRules.Shuffle.ToString();
                    Player.SelectSingleNode("MusicOptions/Sound").InnerText = WorldRules.Sound.ToString();
                    Player.SelectSingleNode("MusicOptions/Playlist").InnerText = WorldRules.PlaylistName;
                    // Only the source name is stored. LoadConfig matches it back against the
                    // available media sources by substring.
                    if (WorldRules.source != null)
                        Player.SelectSingleNode("MusicOptions/MediaSource").InnerText = WorldRules.source.Name;
                    else
                        Player.SelectSingleNode("MusicOptions/MediaSource").InnerText = null;

                    //Store graphics settings
                    Player.SelectSingleNode("GraphicsOptions/WallWave").InnerText = WorldRules.WaveWalls.ToString();
                    // WallWave is read back with ToInt16, so WaveWalls is stored as numeric text
                    // while the other graphics values are booleans.
                    Player.SelectSingleNode("GraphicsOptions/MotionBlur").InnerText = WorldRules.MotionBlur.ToString();
                    Player.SelectSingleNode("GraphicsOptions/NeonEffect").InnerText = WorldRules.NeonEffect.ToString();
                    Player.SelectSingleNode("GraphicsOptions/HUDOn").InnerText = WorldRules.HUDOn.ToString();

                    //Store gameplay settings
                    Player.SelectSingleNode("GamePlaySettings/World/GameMode").InnerText = WorldRules.GameMode.ToString();
                    // GameMode, saved on the line above, is the numeric index into the gameMode
                    // table. LoadConfig reads it back with ToInt32, and Update uses it for the
                    // label.
                    Player.SelectSingleNode("GamePlaySettings/World/MaximumEnemies").InnerText = WorldRules.MaxEnemies.ToString();
                    // ArenaShape round-trips as 16-bit integer text, while radius, height and
                    // width round-trip as floats.
                    Player.SelectSingleNode("GamePlaySettings/World/ArenaShape").InnerText = WorldRules.ArenaShape.ToString();
                    Player.SelectSingleNode("GamePlaySettings/World/ArenaRadius").InnerText = WorldRules.ArenaRadius.ToString();
                    Player.SelectSingleNode("GamePlaySettings/World/Height").InnerText = WorldRules.ArenaHeight.ToString();
                    Player.SelectSingleNode("GamePlaySettings/World/Width").InnerText = WorldRules.ArenaWidth.ToString();

                    // Each enemy type gets a block under Enemies, but the tag sets differ per
                    // type. Every tag written here must already exist in the node, because
                    // SelectSingleNode returns null for a missing path and setting InnerText on
                    // null throws.
                    Player.SelectSingleNode("GamePlaySettings/Enemies/Baron/Spawn").InnerText = WorldRules.BaronSpawn.ToString();
                    Player.SelectSingleNode("GamePlaySettings/Enemies/Baron/Acceleration").InnerText = WorldRules.BaronAcceleration.ToString();
                    // The tag is spelled AccelerateTimer here, while the field is
                    // BaronAccelerationTimer. LoadConfig reads the same tag, so a rename must
                    // change both methods and the existing files.
                    Player.SelectSingleNode("GamePlaySettings/Enemies/Baron/AccelerateTimer").InnerText = WorldRules.BaronAccelerationTimer.ToString();
                    Player.SelectSingleNode("GamePlaySettings/Enemies/Baron/Collisions").InnerText = WorldRules.BaronCollisions.ToString();
                    Player.SelectSingleNode("GamePlaySettings/Enemies/Baron/Damage").InnerText = WorldRules.BaronDamage.ToString();
                    Player.SelectSingleNode("GamePlaySettings/Enemies/Baron/Drag").InnerText = WorldRules.BaronDrag.ToString();
                    Player.SelectSingleNode("GamePlaySettings/Enemies/Baron/FadeInTime").InnerText = WorldRules.BaronFadeIn.ToString();
                    Player.SelectSingleNode("GamePlaySettings/Enemies/Baron/InitialSpeed").InnerText = WorldRules.BaronInitialSpeed.ToString();
                    Player.SelectSingleNode("GamePlaySettings/Enemies/Baron/Life").InnerText = WorldRules.BaronLife.ToString();
                    Player.SelectSingleNode("GamePlaySettings/Enemies/Baron/Mass").InnerText = WorldRules.BaronMass.ToString();
                    Player.SelectSingleNode("GamePlaySettings/Enemies/Baron/MaximumVelocity").InnerText = WorldRules.BaronMaximumVelocity.ToString();
                    Player.SelectSingleNode("GamePlaySettings/Enemies/Baron/PointValue").InnerText = WorldRules.BaronPointValue.ToString();
                    Player.SelectSingleNode("GamePlaySettings/Enemies/Baron/Radius").InnerText = WorldRules.BaronRadius.ToString();
                    Player.SelectSingleNode("GamePlaySettings/Enemies/Baron/DieOnTouch").InnerText = WorldRules.BaronDieOnTouch.ToString();

                    // Dart stores a WaitTime and has no InitialSpeed or acceleration timer tag.
                    Player.SelectSingleNode("GamePlaySettings/Enemies/Dart/Spawn").InnerText = WorldRules.DartSpawn.ToString();
                    Player.SelectSingleNode("GamePlaySettings/Enemies/Dart/Acceleration").InnerText = WorldRules.DartAcceleration.ToString();
                    Player.SelectSingleNode("GamePlaySettings/Enemies/Dart/WaitTime").InnerText = WorldRules.DartWaitTime.ToString();
                    Player.SelectSingleNode("GamePlaySettings/Enemies/Dart/Collisions").InnerText = WorldRules.DartCollisions.ToString();
                    Player.SelectSingleNode("GamePlaySettings/Enemies/Dart/Damage").InnerText = WorldRules.DartDamage.ToString();
                    Player.SelectSingleNode("GamePlaySettings/Enemies/Dart/Drag").InnerText = WorldRules.DartDrag.ToString();
                    Player.SelectSingleNode("GamePlaySettings/Enemies/Dart/FadeInTime").InnerText = WorldRules.DartFadeIn.ToString();
                    Player.SelectSingleNode("GamePlaySettings/Enemies/Dart/Life").InnerText = WorldRules.DartLife.ToString();
                    Player.SelectSingleNode("GamePlaySettings/Enemies/Dart/Mass").InnerText = WorldRules.DartMass.ToString();
                    Player.SelectSingleNode("GamePlaySettings/Enemies/Dart/MaximumVelocity").InnerText = WorldRules.DartMaximumVelocity.ToString();
                    Player.SelectSingleNode("GamePlaySettings/Enemies/Dart/PointValue").InnerText = WorldRules.DartPointValue.ToString();
                    Player.SelectSingleNode("GamePlaySettings/Enemies/Dart/Radius").InnerText = WorldRules.DartRadius.ToString();
                    Player.SelectSingleNode("GamePlaySettings/Enemies/Dart/DieOnTouch").InnerText = WorldRules.DartDieOnTouch.ToString();

                    // Mellow and Seeker are the only enemy blocks that also store a Synchronized
                    // flag.
                    Player.SelectSingleNode("GamePlaySettings/Enemies/Mellow/Spawn").InnerText = WorldRules.MellowSpawn.ToString();
                    Player.SelectSingleNode("GamePlaySettings/Enemies/Mellow/Acceleration").InnerText = WorldRules.MellowAcceleration.ToString();
                    Player.SelectSingleNode("GamePlaySettings/Enemies/Mellow/Collisions").InnerText = WorldRules.MellowCollisions.ToString();
                    Player.SelectSingleNode("GamePlaySettings/Enemies/Mellow/Synchronized").InnerText = WorldRules.MellowSynchronized.ToString();
                    Player.SelectSingleNode("GamePlaySettings/Enemies/Mellow/Damage").InnerText = WorldRules.MellowDamage.ToString();
                    Player.SelectSingleNode("GamePlaySettings/Enemies/Mellow/Drag").InnerText = WorldRules.MellowDrag.ToString();
                    Player.SelectSingleNode("GamePlaySettings/Enemies/Mellow/FadeInTime").InnerText = WorldRules.MellowFadeIn.ToString();
                    Player.SelectSingleNode("GamePlaySettings/Enemies/Mellow/Life").InnerText = WorldRules.MellowLife.ToString();
                    Player.SelectSingleNode("GamePlaySettings/Enemies/Mellow/Mass").InnerText = WorldRules.MellowMass.ToString();
                    Player.SelectSingleNode("GamePlaySettings/Enemies/Mellow/MaximumVelocity").InnerText = WorldRules.MellowMaximumVelocity.ToString();
                    Player.SelectSingleNode("GamePlaySettings/Enemies/Mellow/PointValue").InnerText = WorldRules.MellowPointValue.ToString();
                    Player.SelectSingleNode("GamePlaySettings/Enemies/Mellow/Radius").InnerText = WorldRules.MellowRadius.ToString();
                    Player.SelectSingleNode("GamePlaySettings/Enemies/Mellow/DieOnTouch").InnerText = WorldRules.MellowDieOnTouch.ToString();

                    Player.SelectSingleNode("GamePlaySettings/Enemies/Seeker/Spawn").InnerText = WorldRules.SeekerSpawn.ToString();
                    Player.SelectSingleNode("GamePlaySettings/Enemies/Seeker/Acceleration").InnerText = WorldRules.SeekerAcceleration.ToString();
                    Player.SelectSingleNode("GamePlaySettings/Enemies/Seeker/Collisions").InnerText = WorldRules.SeekerCollisions.ToString();
                    Player.SelectSingleNode("GamePlaySettings/Enemies/Seeker/Synchronized").InnerText = WorldRules.SeekerSynchronized.ToString();
                    Player.SelectSingleNode("GamePlaySettings/Enemies/Seeker/Damage").InnerText = WorldRules.SeekerDamage.ToString();
                    Player.SelectSingleNode("GamePlaySettings/Enemies/Seeker/Drag").InnerText = WorldRules.SeekerDrag.ToString();
                    Player.SelectSingleNode("GamePlaySettings/Enemies/Seeker/FadeInTime").InnerText = WorldRules.SeekerFadeIn.ToString();
                    Player.SelectSingleNode("GamePlaySettings/Enemies/Seeker/Life").InnerText = WorldRules.SeekerLife.ToString();
                    Player.SelectSingleNode("GamePlaySettings/Enemies/Seeker/Mass").InnerText = WorldRules.SeekerMass.ToString();
                    Player.SelectSingleNode("GamePlaySettings/Enemies/Seeker/MaximumVelocity").InnerText = WorldRules.SeekerMaximumVelocity.ToString();
                    Player.SelectSingleNode("GamePlaySettings/Enemies/Seeker/PointValue").InnerText = WorldRules.SeekerPointValue.ToString();
                    Player.SelectSingleNode("GamePlaySettings/Enemies/Seeker/Radius").InnerText = WorldRules.SeekerRadius.ToString();
                    Player.SelectSingleNode("GamePlaySettings/Enemies/Seeker/DieOnTouch").InnerText = WorldRules.SeekerDieOnTouch.ToString();

                    Player.SelectSingleNode("GamePlaySettings/Enemies/Spaz/Spawn").InnerText = WorldRules.SpazSpawn.ToString();
                    Player.SelectSingleNode("GamePlaySettings/Enemies/Spaz/Acceleration").InnerText = WorldRules.SpazAcceleration.ToString();
                    // Spaz spells its timer tag AccelerationTimer, unlike Baron's AccelerateTimer,
                    // and LoadConfig follows each spelling.
                    Player.SelectSingleNode("GamePlaySettings/Enemies/Spaz/AccelerationTimer").InnerText = WorldRules.SpazAccelerationTimer.ToString();
                    Player.SelectSingleNode("GamePlaySettings/Enemies/Spaz/Collisions").InnerText = WorldRules.SpazCollisions.ToString();
                    Player.SelectSingleNode("GamePlaySettings/Enemies/Spaz/Damage").InnerText = WorldRules.SpazDamage.ToString();
                    Player.SelectSingleNode("GamePlaySettings/Enemies/Spaz/Drag").InnerText = WorldRules.SpazDrag.ToString();
                    Player.SelectSingleNode("GamePlaySettings/Enemies/Spaz/FadeInTime").InnerText = WorldRules.SpazFadeIn.ToString();
                    Player.SelectSingleNode("GamePlaySettings/Enemies/Spaz/Life").InnerText = WorldRules.SpazLife.ToString();
                    Player.SelectSingleNode("GamePlaySettings/Enemies/Spaz/Mass").InnerText = WorldRules.SpazMass.ToString();
                    Player.SelectSingleNode("GamePlaySettings/Enemies/Spaz/MaximumVelocity").InnerText = WorldRules.SpazMaximumVelocity.ToString();
                    Player.SelectSingleNode("GamePlaySettings/Enemies/Spaz/PointValue").InnerText = WorldRules.SpazPointValue.ToString();
                    Player.SelectSingleNode("GamePlaySettings/Enemies/Spaz/Radius").InnerText = WorldRules.SpazRadius.ToString();
                    Player.SelectSingleNode("GamePlaySettings/Enemies/Spaz/DieOnTouch").InnerText = WorldRules.SpazDieOnTouch.ToString();

                    // Wrecker writes only the tags shared by every enemy block.
                    Player.SelectSingleNode("GamePlaySettings/Enemies/Wrecker/Spawn").InnerText = WorldRules.WreckerSpawn.ToString();
                    Player.SelectSingleNode("GamePlaySettings/Enemies/Wrecker/Acceleration").InnerText = WorldRules.WreckerAcceleration.ToString();
                    Player.SelectSingleNode("GamePlaySettings/Enemies/Wrecker/Collisions").InnerText = WorldRules.WreckerCollisions.ToString();
                    Player.SelectSingleNode("GamePlaySettings/Enemies/Wrecker/Damage").InnerText = WorldRules.WreckerDamage.ToString();
                    Player.SelectSingleNode("GamePlaySettings/Enemies/Wrecker/Drag").InnerText = WorldRules.WreckerDrag.ToString();
                    Player.SelectSingleNode("GamePlaySettings/Enemies/Wrecker/FadeInTime").InnerText = WorldRules.WreckerFadeIn.ToString();
                    Player.SelectSingleNode("GamePlaySettings/Enemies/Wrecker/Life").InnerText = WorldRules.WreckerLife.ToString();
                    Player.SelectSingleNode("GamePlaySettings/Enemies/Wrecker/Mass").InnerText = WorldRules.WreckerMass.ToString();
                    Player.SelectSingleNode("GamePlaySettings/Enemies/Wrecker/MaximumVelocity").InnerText = WorldRules.WreckerMaximumVelocity.ToString();
                    Player.SelectSingleNode("GamePlaySettings/Enemies/Wrecker/PointValue").InnerText = WorldRules.WreckerPointValue.ToString();
                    Player.SelectSingleNode("GamePlaySettings/Enemies/Wrecker/Radius").InnerText = WorldRules.WreckerRadius.ToString();
                    Player.SelectSingleNode("GamePlaySettings/Enemies/Wrecker/DieOnTouch").InnerText = WorldRules.WreckerDieOnTouch.ToString();

                    // Ship values mix top-level tags with nested Bomb, Laser and Shield groups.
                    // PowerUpScore, BombEnemies and LaserDamage are read back with ToInt16, so a
                    // value above 32767 would fail to parse on the next load.
                    Player.SelectSingleNode("GamePlaySettings/Ship/DeathPointLoss").InnerText = WorldRules.DeathPointLoss.ToString();
                    Player.SelectSingleNode("GamePlaySettings/Ship/PowerUpScore").InnerText = WorldRules.PowerUpScore.ToString();
                    Player.SelectSingleNode("GamePlaySettings/Ship/Bomb/EnemyNumber").InnerText = WorldRules.BombEnemies.ToString();
                    Player.SelectSingleNode("GamePlaySettings/Ship/Laser/Damage").InnerText = WorldRules.LaserDamage.ToString();
                    Player.SelectSingleNode("GamePlaySettings/Ship/Laser/Mass").InnerText = WorldRules.LaserMass.ToString();
                    Player.SelectSingleNode("GamePlaySettings/Ship/Laser/Speed").InnerText = WorldRules.LaserSpeed.ToString();
                    Player.SelectSingleNode("GamePlaySettings/Ship/Shield/Maximum").InnerText = WorldRules.ShieldMaximum.ToString();
                    Player.SelectSingleNode("GamePlaySettings/Ship/Shield/Regeneration").InnerText = WorldRules.ShieldRegeneration.ToString();
                    Player.SelectSingleNode("GamePlaySettings/Ship/Shield/WaitAfterHit").InnerText = WorldRules.ShieldWaitAfterHit.ToString();
                    Player.SelectSingleNode("GamePlaySettings/Ship/Drag").InnerText = WorldRules.ShipDrag.ToString();
                    Player.SelectSingleNode("GamePlaySettings/Ship/Mass").InnerText = WorldRules.ShipMass.ToString();
                    Player.SelectSingleNode("GamePlaySettings/Ship/MaximumVelocity").InnerText = WorldRules.ShipMaximumVelocity.ToString();
                    Player.SelectSingleNode("GamePlaySettings/Ship/Radius").InnerText = WorldRules.ShipRadius.ToString();
                    Player.SelectSingleNode("GamePlaySettings/Ship/Speed").InnerText = WorldRules.ShipSpeed.ToString();

                    // PowerUpMultiplier is the only power-up value read back as a 16-bit integer.
                    // PowerUpStackable is a boolean and the rest are floats.
                    Player.SelectSingleNode("GamePlaySettings/PowerUp/MinPowerUpTimer").InnerText = WorldRules.MinPowerUpTimer.ToString();
                    Player.SelectSingleNode("GamePlaySettings/PowerUp/PowerUpActiveTime").InnerText = WorldRules.PowerUpActiveTime.ToString();
                    Player.SelectSingleNode("GamePlaySettings/PowerUp/PowerUpActiveDecrement").InnerText = WorldRules.PowerUpActiveDecrement.ToString();
                    Player.SelectSingleNode("GamePlaySettings/PowerUp/PowerUpStackable").InnerText = WorldRules.PowerUpStackable.ToString();
                    Player.SelectSingleNode("GamePlaySettings/PowerUp/PowerUpAttack").InnerText = WorldRules.PowerUpAttack.ToString();
                    Player.SelectSingleNode("GamePlaySettings/PowerUp/PowerUpShield").InnerText = WorldRules.PowerUpShield.ToString();
                    Player.SelectSingleNode("GamePlaySettings/PowerUp/PowerUpRegen").InnerText = WorldRules.PowerUpRegen.ToString();
                    Player.SelectSingleNode("GamePlaySettings/PowerUp/PowerUpMultiplier").InnerText = WorldRules.PowerUpMultiplier.ToString();

                    // The whole document is rewritten in place, including other gamers' nodes and
                    // any node appended above. XmlWriter.Create overwrites the existing file.
                    XmlWriter writer = XmlWriter.Create(container.Path + "UserConfig.xml");
                    xmldoc.Save(writer);
                    writer.Close();
                    container.Dispose();
                    // The success box appears only on this branch. The missing-file branch below
                    // shows no message.
                    MessageBoxScreen OperationCompleted = new MessageBoxScreen("Success!", false);
                    ScreenManager.AddScreen(OperationCompleted);
                }//if the file doesn't exist, the config is reset
                else
                {
                    // Disposed before ResetConfig runs, because that method opens its own
                    // container with the same name on the same device.
                    container.Dispose();
                    // With no file there is no node to update, so the defaults file is written
                    // instead and the current settings are not saved on this call.
                    OptionsMenuScreen.ResetConfig();
                }
            }
        }
        
        /// <summary>
        /// Mirrors the save handler: captures the requesting player's index and leaves the load to
        /// Update, which runs it once the selector completes.
        /// </summary>
        private void LoadConfigMenuEntrySelected(object sender, EventArgs e)
        {
            result = Guide.BeginShowStorageDeviceSelector(null, null);
            PlayerEventArgs args = e as PlayerEventArgs;
            if (args != null)
                player = args.player;
            loadSettings = true;
        }

        /// <summary>
        /// Reads the requesting gamer's Player node into WorldRules, falling back to the first
        /// node, then resolves the stored media source and playlist names against the media library
        /// and reports whether the gamer was found. Values are parsed in order with no catch, so
        /// one that fails to parse throws out of this method after the fields before it have
        /// already changed.
        /// </summary>
        private void LoadConfig()
        {
            if (WorldRules.device.IsConnected)
            {
                //Set the song index to zero so that a song is not
                //required to be playing.
                WorldRules.SongIndex = 0;
                XmlDocument xmldoc = new XmlDocument();
                xmldoc.PreserveWhitespace = true;
                //open the storage container
                StorageContainer container = WorldRules.device.OpenContainer("AriaFiles");
                //read the xmlfile if it exists.
                if (System.IO.File.Exists(container.Path + "UserConfig.xml"))
                {
                    // The stream and reader are closed right after Load, once the document is
                    // fully in memory.
                    FileStream inFile = new FileStream(container.Path + "UserConfig.xml", FileMode.Open, FileAccess.Read);
                
                    XmlReader xmlr = XmlTextReader.Create(inFile);
                    xmldoc.Load(xmlr);
                
                    xmlr.Close();
                    inFile.Close();

                    XmlNode root = xmldoc.DocumentElement;
                    XmlNodeList list = root.SelectNodes("Players/Player");
                    // The fallback node: when no gamer matches, every setting comes from the first
                    // Player, and the final message reports that defaults were loaded.
                    XmlNode Player = list[0];
                    // Exceptions in the gamer search are swallowed, just as in SaveConfig, leaving
                    // Player at list[0].
                    try
                    {
                        string GamerTag = "";
                        foreach (SignedInGamer gamer in SignedInGamer.SignedInGamers)
                        {
                            if ((int)gamer.PlayerIndex == player)
                                GamerTag = gamer.Gamertag;
                        }
                        // Unlike SaveConfig, no node is added here. A gamer without a node keeps
                        // list[0].
                        foreach (XmlNode player in list)
                        {
                            //Load the gamer's settings
                            if (player.SelectSingleNode("GamerTag").InnerText == GamerTag)
                            {
                                Player = player;
                                break;
                            }
                        }
                    }
                    catch
                    {}
                
                    //Load the music settings
                    WorldRules.Loop = Convert.ToBoolean(Player.SelectSingleNode("MusicOptions/Loop").InnerText);
                    // Convert.ToBoolean accepts the True and False text that bool.ToString wrote
                    // in SaveConfig.
                    WorldRules.Shuffle = Convert.ToBoolean(Player.SelectSingleNode("MusicOptions/Shuffle").InnerText);
                    WorldRules.Sound = Convert.ToBoolean(Player.SelectSingleNode("MusicOptions/Sound").InnerText);

                    // The first available source whose name appears anywhere in the stored text
                    // wins, because Contains is used rather than equality. For example, a source
                    // named "A" matches stored text "AB". When none matches, WorldRules.source
                    // keeps its current value.
                    XmlNode Source = Player.SelectSingleNode("MusicOptions/MediaSource");
                    for (int i = 0; i < MediaSource.GetAvailableMediaSources().Count; ++i)
                    {
                        if (Source.InnerText.Contains((MediaSource.GetAvailableMediaSources())[i].Name))
                        {
                            WorldRules.source = (MediaSource.GetAvailableMediaSources())[i];
                            // Choosing a source loads all of its songs at once. A playlist matched
                            // below replaces this list.
                            WorldRules.LoadedSongs = new MediaLibrary(WorldRules.source).Songs;
                            break;
                        }
                    }

                    // Uses the source just matched, or the one already set before this load. With
                    // no source at all, the parameterless MediaLibrary is used.
                    MediaLibrary library;
                    if (WorldRules.source != null)
                        library = new MediaLibrary(WorldRules.source);
                    else
                        library = new MediaLibrary();

                    XmlNode playlist = Player.SelectSingleNode("MusicOptions/Playlist");

                    // Playlists are matched by Contains, like the source. The index and the
                    // library's own name are stored, so a later save writes the library's name
                    // rather than the stored text.
                    for (int i = 0; i < library.Playlists.Count; ++i)
                    {
                        if (playlist.InnerText.Contains(library.Playlists[i].Name))
                        {
                            WorldRules.LoadedSongs = library.Playlists[i].Songs;
                            WorldRules.Playlist = i;
                            WorldRules.PlaylistName = library.Playlists[i].Name;
                            break;
                        }
                    }
                
                    //Load graphics settings
                    WorldRules.WaveWalls = System.Convert.ToInt16( Player.SelectSingleNode("GraphicsOptions/WallWave").InnerText );
                    // From here on, each value is parsed from the same path SaveConfig writes,
                    // with a converter that matches the field type. WallWave, above, is numeric;
                    // the other graphics values are booleans.
                    WorldRules.MotionBlur = Convert.ToBoolean(Player.SelectSingleNode("GraphicsOptions/MotionBlur").InnerText);
                    WorldRules.NeonEffect = Convert.ToBoolean(Player.SelectSingleNode("GraphicsOptions/NeonEffect").InnerText);
                    WorldRules.HUDOn = Convert.ToBoolean(Player.SelectSingleNode("GraphicsOptions/HUDOn").InnerText);

                    // The stored index must lie in 0 to gameMode.Length - 1, because Update
                    // indexes the name table with it on the next frame.
                    WorldRules.GameMode = Convert.ToInt32(Player.SelectSingleNode("GamePlaySettings/World/GameMode").InnerText);
                    WorldRules.MaxEnemies = Convert.ToInt32(Player.SelectSingleNode("GamePlaySettings/World/MaximumEnemies").InnerText);
                    WorldRules.ArenaShape = System.Convert.ToInt16( Player.SelectSingleNode("GamePlaySettings/World/ArenaShape").InnerText );
                    WorldRules.ArenaRadius = System.Convert.ToSingle( Player.SelectSingleNode("GamePlaySettings/World/ArenaRadius").InnerText );
                    WorldRules.ArenaHeight = System.Convert.ToSingle( Player.SelectSingleNode("GamePlaySettings/World/Height").InnerText );
                    WorldRules.ArenaWidth = System.Convert.ToSingle( Player.SelectSingleNode("GamePlaySettings/World/Width").InnerText );

                    // Each enemy block reads the tags SaveConfig writes for it, including Baron's
                    // AccelerateTimer and Spaz's AccelerationTimer spellings.
                    WorldRules.BaronSpawn = Convert.ToSingle(Player.SelectSingleNode("GamePlaySettings/Enemies/Baron/Spawn").InnerText);
                    WorldRules.BaronAcceleration = Convert.ToSingle(Player.SelectSingleNode("GamePlaySettings/Enemies/Baron/Acceleration").InnerText);
                    WorldRules.BaronAccelerationTimer = Convert.ToSingle(Player.SelectSingleNode("GamePlaySettings/Enemies/Baron/AccelerateTimer").InnerText);
                    WorldRules.BaronCollisions = Convert.ToBoolean(Player.SelectSingleNode("GamePlaySettings/Enemies/Baron/Collisions").InnerText);
                    WorldRules.BaronDamage = Convert.ToInt32(Player.SelectSingleNode("GamePlaySettings/Enemies/Baron/Damage").InnerText);
                    WorldRules.BaronDrag = Convert.ToSingle(Player.SelectSingleNode("GamePlaySettings/Enemies/Baron/Drag").InnerText);
                    WorldRules.BaronFadeIn = System.Convert.ToSingle(Player.SelectSingleNode("GamePlaySettings/Enemies/Baron/FadeInTime").InnerText);
                    WorldRules.BaronInitialSpeed = Convert.ToSingle(Player.SelectSingleNode("GamePlaySettings/Enemies/Baron/InitialSpeed").InnerText);
                    WorldRules.BaronLife = Convert.ToInt32(Player.SelectSingleNode("GamePlaySettings/Enemies/Baron/Life").InnerText);
                    WorldRules.BaronMass = Convert.ToSingle(Player.SelectSingleNode("GamePlaySettings/Enemies/Baron/Mass").InnerText);
                    WorldRules.BaronMaximumVelocity = Convert.ToSingle(Player.SelectSingleNode("GamePlaySettings/Enemies/Baron/MaximumVelocity").InnerText);
                    WorldRules.BaronPointValue = System.Convert.ToInt16( Player.SelectSingleNode("GamePlaySettings/Enemies/Baron/PointValue").InnerText );
                    WorldRules.BaronRadius = Convert.ToSingle(Player.SelectSingleNode("GamePlaySettings/Enemies/Baron/Radius").InnerText);
                    WorldRules.BaronDieOnTouch = Convert.ToBoolean(Player.SelectSingleNode("GamePlaySettings/Enemies/Baron/DieOnTouch").InnerText);

                    WorldRules.DartSpawn = System.Convert.ToSingle( Player.SelectSingleNode("GamePlaySettings/Enemies/Dart/Spawn").InnerText );
                    WorldRules.DartAcceleration = Convert.ToSingle(Player.SelectSingleNode("GamePlaySettings/Enemies/Dart/Acceleration").InnerText);
                    WorldRules.DartWaitTime = Convert.ToSingle(Player.SelectSingleNode("GamePlaySettings/Enemies/Dart/WaitTime").InnerText);
                    WorldRules.DartCollisions = Convert.ToBoolean(Player.SelectSingleNode("GamePlaySettings/Enemies/Dart/Collisions").InnerText);
                    WorldRules.DartDamage = Convert.ToInt32(Player.SelectSingleNode("GamePlaySettings/Enemies/Dart/Damage").InnerText);
                    WorldRules.DartDrag = Convert.ToSingle(Player.SelectSingleNode("GamePlaySettings/Enemies/Dart/Drag").InnerText);
                    WorldRules.DartFadeIn = System.Convert.ToSingle(Player.SelectSingleNode("GamePlaySettings/Enemies/Dart/FadeInTime").InnerText);
                    WorldRules.DartLife = Convert.ToInt32(Player.SelectSingleNode("GamePlaySettings/Enemies/Dart/Life").InnerText);
                    WorldRules.DartMass = Convert.ToSingle(Player.SelectSingleNode("GamePlaySettings/Enemies/Dart/Mass").InnerText);
                    WorldRules.DartMaximumVelocity = Convert.ToSingle(Player.SelectSingleNode("GamePlaySettings/Enemies/Dart/MaximumVelocity").InnerText);
                    WorldRules.DartPointValue = System.Convert.ToInt16( Player.SelectSingleNode("GamePlaySettings/Enemies/Dart/PointValue").InnerText );
                    WorldRules.DartRadius = Convert.ToSingle(Player.SelectSingleNode("GamePlaySettings/Enemies/Dart/Radius").InnerText);
                    WorldRules.DartDieOnTouch = Convert.ToBoolean(Player.SelectSingleNode("GamePlaySettings/Enemies/Dart/DieOnTouch").InnerText);

                    WorldRules.MellowSpawn = System.Convert.ToSingle( Player.SelectSingleNode("GamePlaySettings/Enemies/Mellow/Spawn").InnerText );
                    WorldRules.MellowAcceleration = Convert.ToSingle(Player.SelectSingleNode("GamePlaySettings/Enemies/Mellow/Acceleration").InnerText);
                    WorldRules.MellowCollisions = Convert.ToBoolean(Player.SelectSingleNode("GamePlaySettings/Enemies/Mellow/Collisions").InnerText);
                    WorldRules.MellowSynchronized = Convert.ToBoolean(Player.SelectSingleNode("GamePlaySettings/Enemies/Mellow/Synchronized").InnerText);
                    WorldRules.MellowDamage = Convert.ToInt32(Player.SelectSingleNode("GamePlaySettings/Enemies/Mellow/Damage").InnerText);
                    WorldRules.MellowDrag = Convert.ToSingle(Player.SelectSingleNode("GamePlaySettings/Enemies/Mellow/Drag").InnerText);
                    WorldRules.MellowFadeIn = System.Convert.ToSingle(Player.SelectSingleNode("GamePlaySettings/Enemies/Mellow/FadeInTime").InnerText);
                    WorldRules.MellowLife = Convert.ToInt32(Player.SelectSingleNode("GamePlaySettings/Enemies/Mellow/Life").InnerText);
                    WorldRules.MellowMass = Convert.ToSingle(Player.SelectSingleNode("GamePlaySettings/Enemies/Mellow/Mass").InnerText);
                    WorldRules.MellowMaximumVelocity = Convert.ToSingle(Player.SelectSingleNode("GamePlaySettings/Enemies/Mellow/MaximumVelocity").InnerText);
                    WorldRules.MellowPointValue = System.Convert.ToInt16( Player.SelectSingleNode("GamePlaySettings/Enemies/Mellow/PointValue").InnerText );
                    WorldRules.MellowRadius = Convert.ToSingle(Player.SelectSingleNode("GamePlaySettings/Enemies/Mellow/Radius").InnerText);
                    WorldRules.MellowDieOnTouch = Convert.ToBoolean(Player.SelectSingleNode("GamePlaySettings/Enemies/Mellow/DieOnTouch").InnerText);

                    WorldRules.SeekerSpawn = System.Convert.ToSingle( Player.SelectSingleNode("GamePlaySettings/Enemies/Seeker/Spawn").InnerText );
                    WorldRules.SeekerAcceleration = Convert.ToSingle(Player.SelectSingleNode("GamePlaySettings/Enemies/Seeker/Acceleration").InnerText);
                    WorldRules.SeekerCollisions = Convert.ToBoolean(Player.SelectSingleNode("GamePlaySettings/Enemies/Seeker/Collisions").InnerText);
                    WorldRules.SeekerSynchronized = Convert.ToBoolean(Player.SelectSingleNode("GamePlaySettings/Enemies/Seeker/Synchronized").InnerText);
                    WorldRules.SeekerDamage = Convert.ToInt32(Player.SelectSingleNode("GamePlaySettings/Enemies/Seeker/Damage").InnerText);
                    WorldRules.SeekerDrag = Convert.ToSingle(Player.SelectSingleNode("GamePlaySettings/Enemies/Seeker/Drag").InnerText);
                    WorldRules.SeekerFadeIn = System.Convert.ToSingle(Player.SelectSingleNode("GamePlaySettings/Enemies/Seeker/FadeInTime").InnerText);
                    WorldRules.SeekerLife = Convert.ToInt32(Player.SelectSingleNode("GamePlaySettings/Enemies/Seeker/Life").InnerText);
                    WorldRules.SeekerMass = Convert.ToSingle(Player.SelectSingleNode("GamePlaySettings/Enemies/Seeker/Mass").InnerText);
                    WorldRules.SeekerMaximumVelocity = Convert.ToSingle(Player.SelectSingleNode("GamePlaySettings/Enemies/Seeker/MaximumVelocity").InnerText);
                    WorldRules.SeekerPointValue = System.Convert.ToInt16( Player.SelectSingleNode("GamePlaySettings/Enemies/Seeker/PointValue").InnerText );
                    WorldRules.SeekerRadius = Convert.ToSingle(Player.SelectSingleNode("GamePlaySettings/Enemies/Seeker/Radius").InnerText);
                    WorldRules.SeekerDieOnTouch = Convert.ToBoolean(Player.SelectSingleNode("GamePlaySettings/Enemies/Seeker/DieOnTouch").InnerText);

                    WorldRules.SpazSpawn = System.Convert.ToSingle( Player.SelectSingleNode("GamePlaySettings/Enemies/Spaz/Spawn").InnerText );
                    WorldRules.SpazAcceleration = Convert.ToSingle(Player.SelectSingleNode("GamePlaySettings/Enemies/Spaz/Acceleration").InnerText);
                    WorldRules.SpazAccelerationTimer = Convert.ToSingle(Player.SelectSingleNode("GamePlaySettings/Enemies/Spaz/AccelerationTimer").InnerText);
                    WorldRules.SpazCollisions = Convert.ToBoolean(Player.SelectSingleNode("GamePlaySettings/Enemies/Spaz/Collisions").InnerText);
                    WorldRules.SpazDamage = Convert.ToInt32(Player.SelectSingleNode("GamePlaySettings/Enemies/Spaz/Damage").InnerText);
                    WorldRules.SpazDrag = Convert.ToSingle(Player.SelectSingleNode("GamePlaySettings/Enemies/Spaz/Drag").InnerText);
                    WorldRules.SpazFadeIn = System.Convert.ToSingle(Player.SelectSingleNode("GamePlaySettings/Enemies/Spaz/FadeInTime").InnerText);
                    WorldRules.SpazLife = Convert.ToInt32(Player.SelectSingleNode("GamePlaySettings/Enemies/Spaz/Life").InnerText);
                    WorldRules.SpazMass = Convert.ToSingle(Player.SelectSingleNode("GamePlaySettings/Enemies/Spaz/Mass").InnerText);
                    WorldRules.SpazMaximumVelocity = Convert.ToSingle(Player.SelectSingleNode("GamePlaySettings/Enemies/Spaz/MaximumVelocity").InnerText);
                    WorldRules.SpazPointValue = System.Convert.ToInt16( Player.SelectSingleNode("GamePlaySettings/Enemies/Spaz/PointValue").InnerText );
                    WorldRules.SpazRadius = Convert.ToSingle(Player.SelectSingleNode("GamePlaySettings/Enemies/Spaz/Radius").InnerText);
                    WorldRules.SpazDieOnTouch = Convert.ToBoolean(Player.SelectSingleNode("GamePlaySettings/Enemies/Spaz/DieOnTouch").InnerText);

                    WorldRules.WreckerSpawn = System.Convert.ToSingle( Player.SelectSingleNode("GamePlaySettings/Enemies/Wrecker/Spawn").InnerText );
                    WorldRules.WreckerAcceleration = Convert.ToSingle(Player.SelectSingleNode("GamePlaySettings/Enemies/Wrecker/Acceleration").InnerText);
                    WorldRules.WreckerCollisions = Convert.ToBoolean(Player.SelectSingleNode("GamePlaySettings/Enemies/Wrecker/Collisions").InnerText);
                    WorldRules.WreckerDamage = Convert.ToInt32(Player.SelectSingleNode("GamePlaySettings/Enemies/Wrecker/Damage").InnerText);
                    WorldRules.WreckerDrag = Convert.ToSingle(Player.SelectSingleNode("GamePlaySettings/Enemies/Wrecker/Drag").InnerText);
                    WorldRules.WreckerFadeIn = System.Convert.ToSingle(Player.SelectSingleNode("GamePlaySettings/Enemies/Wrecker/FadeInTime").InnerText);
                    WorldRules.WreckerLife = Convert.ToInt32(Player.SelectSingleNode("GamePlaySettings/Enemies/Wrecker/Life").InnerText);
                    WorldRules.WreckerMass = Convert.ToSingle(Player.SelectSingleNode("GamePlaySettings/Enemies/Wrecker/Mass").InnerText);
                    WorldRules.WreckerMaximumVelocity = Convert.ToSingle(Player.SelectSingleNode("GamePlaySettings/Enemies/Wrecker/MaximumVelocity").InnerText);
                    WorldRules.WreckerPointValue = System.Convert.ToInt16( Player.SelectSingleNode("GamePlaySettings/Enemies/Wrecker/PointValue").InnerText );
                    WorldRules.WreckerRadius = Convert.ToSingle(Player.SelectSingleNode("GamePlaySettings/Enemies/Wrecker/Radius").InnerText);
                    WorldRules.WreckerDieOnTouch = Convert.ToBoolean(Player.SelectSingleNode("GamePlaySettings/Enemies/Wrecker/DieOnTouch").InnerText);

                    // DeathPointLoss is parsed as a float, while the power-up score, bomb enemy
                    // count and laser damage are 16-bit integers.
                    WorldRules.DeathPointLoss = Convert.ToSingle(Player.SelectSingleNode("GamePlaySettings/Ship/DeathPointLoss").InnerText);
                    WorldRules.PowerUpScore = System.Convert.ToInt16( Player.SelectSingleNode("GamePlaySettings/Ship/PowerUpScore").InnerText );
                    WorldRules.BombEnemies = System.Convert.ToInt16( Player.SelectSingleNode("GamePlaySettings/Ship/Bomb/EnemyNumber").InnerText );
                    WorldRules.LaserDamage = System.Convert.ToInt16( Player.SelectSingleNode("GamePlaySettings/Ship/Laser/Damage").InnerText );
                    WorldRules.LaserMass = Convert.ToSingle(Player.SelectSingleNode("GamePlaySettings/Ship/Laser/Mass").InnerText);
                    WorldRules.LaserSpeed = Convert.ToSingle(Player.SelectSingleNode("GamePlaySettings/Ship/Laser/Speed").InnerText);
                    WorldRules.ShieldMaximum = Convert.ToSingle(Player.SelectSingleNode("GamePlaySettings/Ship/Shield/Maximum").InnerText);
                    WorldRules.ShieldRegeneration = Convert.ToSingle(Player.SelectSingleNode("GamePlaySettings/Ship/Shield/Regeneration").InnerText);
                    WorldRules.ShieldWaitAfterHit = Convert.ToSingle(Player.SelectSingleNode("GamePlaySettings/Ship/Shield/WaitAfterHit").InnerText);
                    WorldRules.ShipDrag = Convert.ToSingle(Player.SelectSingleNode("GamePlaySettings/Ship/Drag").InnerText);
                    WorldRules.ShipMass = Convert.ToSingle(Player.SelectSingleNode("GamePlaySettings/Ship/Mass").InnerText);
                    WorldRules.ShipMaximumVelocity = Convert.ToSingle(Player.SelectSingleNode("GamePlaySettings/Ship/MaximumVelocity").InnerText);
                    WorldRules.ShipRadius = Convert.ToSingle(Player.SelectSingleNode("GamePlaySettings/Ship/Radius").InnerText);
                    WorldRules.ShipSpeed = Convert.ToSingle(Player.SelectSingleNode("GamePlaySettings/Ship/Speed").InnerText);

                    // Power-up timings and strengths are floats. The stackable flag is a boolean
                    // and the multiplier is a 16-bit integer.
                    WorldRules.MinPowerUpTimer = Convert.ToSingle(Player.SelectSingleNode("GamePlaySettings/PowerUp/MinPowerUpTimer").InnerText);
                    WorldRules.PowerUpActiveTime = Convert.ToSingle(Player.SelectSingleNode("GamePlaySettings/PowerUp/PowerUpActiveTime").InnerText);
                    WorldRules.PowerUpActiveDecrement = Convert.ToSingle(Player.SelectSingleNode("GamePlaySettings/PowerUp/PowerUpActiveDecrement").InnerText);
                    WorldRules.PowerUpStackable = Convert.ToBoolean(Player.SelectSingleNode("GamePlaySettings/PowerUp/PowerUpStackable").InnerText);
                    WorldRules.PowerUpAttack = Convert.ToSingle(Player.SelectSingleNode("GamePlaySettings/PowerUp/PowerUpAttack").InnerText);
                    WorldRules.PowerUpShield = Convert.ToSingle(Player.SelectSingleNode("GamePlaySettings/PowerUp/PowerUpShield").InnerText);
                    WorldRules.PowerUpRegen = Convert.ToSingle(Player.SelectSingleNode("GamePlaySettings/PowerUp/PowerUpRegen").InnerText);
                    WorldRules.PowerUpMultiplier = System.Convert.ToInt16( Player.SelectSingleNode("GamePlaySettings/PowerUp/PowerUpMultiplier").InnerText );
                
                    // By this point every value is already in WorldRules, so the container can be
                    // released before the message is built.
                    container.Dispose();
                    // This local shadows the result field, so the pending selector handle is not
                    // touched.
                    string result = "";
                    // Compares node identity with list[0]. The defaults message therefore appears
                    // both when no gamer matched and when the matched gamer's node is the first
                    // Player.
                    if (Player == list[0])
                        result = "User not found: Defaults loaded";
                    else
                        result = "Success!";
                    MessageBoxScreen OperationCompleted = new MessageBoxScreen(result, false);
                    ScreenManager.AddScreen(OperationCompleted);

                }//if the file doesn't exist, the config is reset
                else
                {
                    container.Dispose();
                    // The file is missing, so the defaults file is written and no values are
                    // loaded into WorldRules on this call.
                    OptionsMenuScreen.ResetConfig();
                }
            }
        }
        
        /// <summary>
        /// Only asks for confirmation. Nothing changes until the message box raises Accepted.
        /// </summary>
        private void ResetGameDataMenuEntrySelected(object sender, EventArgs e)
        {
            const string message = "Are you sure?";
            MessageBoxScreen confirmResetGameDataMessageBox = new MessageBoxScreen(message);
            confirmResetGameDataMessageBox.Accepted += ResetMessageBoxAccepted;
            ScreenManager.AddScreen(confirmResetGameDataMessageBox);
        }

        private void ResetMessageBoxAccepted(object sender, EventArgs e)
        {
            // Starts the device selector for the reset. Update runs ResetConfig once it completes
            // and a device was chosen.
            result = Guide.BeginShowStorageDeviceSelector(null, null);
            resetSettings = true;
        }

        /// <summary>
        /// Static so both save and load can call it without an instance. It rebuilds UserConfig.xml
        /// from the embedded defaults and shows no message. WorldRules.device must be non-null, and
        /// nothing happens while it is disconnected.
        /// </summary>
        public static void ResetConfig()
        {   //restore the config file from the defaults
            if (WorldRules.device.IsConnected)
            {
                StorageContainer container = WorldRules.device.OpenContainer("AriaFiles");
                XmlDocument xmldoc = new XmlDocument();
                xmldoc.PreserveWhitespace = true;

                
                // GetManifestResourceStream returns null for an unknown name, so this string must
                // match the embedded resource's namespace-qualified name exactly.
                XmlTextReader xmlr = new XmlTextReader(Assembly.GetExecutingAssembly().GetManifestResourceStream("Aria.GameDefaults.xml"));
                xmldoc.Load(xmlr);
                xmlr.Close();

                // The defaults go to a temporary file first, so the old config is deleted only
                // after the new contents have been written.
                XmlWriter writer = XmlWriter.Create(container.Path + "UserConfigTemp.tst");
                xmldoc.Save(writer);
                writer.Close();
                // File.Delete does not throw when the file is absent, so this also covers a device
                // that has no config yet.
                System.IO.File.Delete(container.Path + "UserConfig.xml");
                // The target was just deleted, so the overwrite flag matters only if the file
                // reappears in between. The copy becomes the new UserConfig.xml.
                System.IO.File.Copy(container.Path + "UserConfigTemp.tst", container.Path + "UserConfig.xml", true);
                System.IO.File.Delete(container.Path + "UserConfigTemp.tst");
                // The temporary file is removed before disposal, so only UserConfig.xml remains in
                // the container.
                container.Dispose();
            }
        }
    }
}
