using System.IO;
using System.Linq;
using System.Xml;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using Xunit;

namespace Aria.Tests
{
    /// <summary>These jobs are for the full game, so each test sets the trial stand-in to paid.</summary>
    public class OptionsTests
    {
        static string ConfigFile
        {
            // The container path ends in a separator, so the file name is appended directly.
            get { return new StorageDevice().OpenContainer("AriaFiles").Path + "UserConfig.xml"; }
        }

        /// <summary>
        /// Runs the test through Play.Do, with set-up before it and the restore in finally, so a
        /// failed assertion still leaves trial mode and defaults for the next test.
        /// </summary>
        static void Paid(System.Action test) => Play.Do(() =>
        {
            Guide.IsTrialMode = false;
            Guide.ShowSignIn(2, false);
            WorldRules.LoadDefaults();
            WorldRules.device = new StorageDevice();
            OptionsMenuScreen.ResetConfig();
            try
            {
                test();
            }
            finally
            {
                Guide.IsTrialMode = true;
                WorldRules.GameMode = 1;
                WorldRules.LoadDefaults();
                Play.Reset();
            }
        });

        static void Choose(MenuScreen menu, int entry, Buttons button = Buttons.A, int pad = 0)
        {
            // Moving back up after the press keeps entry indexes counted from the top on the next
            // call; the Update then runs one frame.
            for (int i = 0; i < entry; i++)
                menu.HandleInput(Play.Press(Buttons.DPadDown));
            menu.HandleInput(Play.Press(button, pad));
            for (int i = 0; i < entry; i++)
                menu.HandleInput(Play.Press(Buttons.DPadUp));
            menu.Update(Play.Frame, false, false);
        }

        [Fact]
        public void SettingsSavedForAGamerLoadBackWithTheGameMode() => Paid(() =>
        {
            OptionsMenuScreen options = new OptionsMenuScreen();
            Play.Screens.AddScreen(options);
            // DPadRight on entry 0 raises the game mode from 1 to 2.
            Choose(options, 0, Buttons.DPadRight);
            Assert.Equal(2, WorldRules.GameMode);
            WorldRules.LaserSpeed = 1000;
            // Entry 3 pressed on pad 1 saves for that pad's gamer, and the gamer's tag is written
            // to the file.
            Choose(options, 3, Buttons.A, 1);
            Assert.Contains("<GamerTag>" + Gamer.SignedInGamers[1].Gamertag + "</GamerTag>", File.ReadAllText(ConfigFile));

            WorldRules.LoadDefaults();
            WorldRules.GameMode = 1;
            // Entry 4 on pad 1 loads that save over the defaults, bringing back mode 2 and laser
            // speed 1000.
            Choose(options, 4, Buttons.A, 1);
            Assert.Equal(2, WorldRules.GameMode);
            Assert.Equal(1000f, WorldRules.LaserSpeed);
            // Leaving with B keeps what was loaded.
            options.HandleInput(Play.Press(Buttons.B));
            Assert.Equal(2, WorldRules.GameMode);

            // Player one saved nothing, so the first (default) entry loads.
            Choose(options, 4);
            Assert.Equal(1, WorldRules.GameMode);
            Assert.Equal(WorldRules.defaultLaserSpeed, WorldRules.LaserSpeed);

            // Pad three has no profile: its save gets an entry of its own, which Load finds,
            // and the template that new gamers copy keeps its values.
            WorldRules.LaserSpeed = 900;
            Choose(options, 3, Buttons.A, 2);
            WorldRules.LoadDefaults();
            Choose(options, 4, Buttons.A, 2);
            Assert.Equal(900f, WorldRules.LaserSpeed);
            Assert.Equal("Success!", Play.Get<string>(Play.Top, "message"));
            // The first Player node is the template; its laser speed must stay the default after
            // the saves with 1000 and 900.
            XmlNode template = XmlNodes("Players/Player")[0];
            Assert.Equal(WorldRules.defaultLaserSpeed.ToString(), template.SelectSingleNode("GamePlaySettings/Ship/Laser/Speed").InnerText);
        });

        [Fact]
        public void MusicOptionsPickThePlaylist() => Paid(() =>
        {
            // Kept so the original song list can be put back at the end.
            var library = WorldRules.LoadedSongs;
            OptionsMenuScreen options = new OptionsMenuScreen();
            Play.Screens.AddScreen(options);
            Choose(options, 1);
            MenuScreen music = Assert.IsType<MusicMenuScreen>(Play.Top);
            // Entry 3 of the music menu picks the "Beats" playlist, which holds one song.
            Choose(music, 3);
            music.HandleInput(Play.Press(Buttons.B));
            Assert.Equal("Beats", WorldRules.PlaylistName);
            Assert.Equal(1, WorldRules.LoadedSongs.Count);
            // A new source loads all its songs; leaving without a playlist keeps no old index.
            Choose(options, 1);
            music = Assert.IsType<MusicMenuScreen>(Play.Top);
            Choose(music, 4);
            music.HandleInput(Play.Press(Buttons.B));
            Assert.Equal(-1, WorldRules.Playlist);
            Assert.Equal(2, WorldRules.LoadedSongs.Count);
            // Clearing the source and restoring the list leave the songs as other tests expect
            // them.
            WorldRules.source = null;
            WorldRules.LoadedSongs = library;
        });

        [Fact]
        public void ResetRestoresTheDefaults() => Paid(() =>
        {
            OptionsMenuScreen options = new OptionsMenuScreen();
            Play.Screens.AddScreen(options);
            Choose(options, 3, Buttons.A, 1);
            // One save adds a second Player node beside the template.
            Assert.Equal(2, XmlNodes("Players/Player").Count);
            // Entry 5 opens a confirmation screen; A on it and one frame of options reset the file
            // to the template alone.
            Choose(options, 5);
            Play.Top.HandleInput(Play.Press(Buttons.A));
            options.Update(Play.Frame, false, false);
            Assert.Equal(1, XmlNodes("Players/Player").Count);
        });

        static XmlNodeList XmlNodes(string path)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(ConfigFile);
            return doc.DocumentElement.SelectNodes(path);
        }

        [Fact]
        public void RoundScoresEnterTheHighScoreTableInOrder() => Paid(() =>
        {
            World world = new World(WorldRules.ArenaRadius);
            world.StartNewGame();
            world.Ships[0].Join();
            // Each score gets its own results screen, and one Update frame is what the test relies
            // on to record it; the table ends highest first: 700, 500, 300.
            foreach (int score in new[] { 500, 300, 700 })
            {
                PostGameMenuScreen results = new PostGameMenuScreen(0, score, 0, 0, 0, world);
                Play.Screens.AddScreen(results);
                results.Update(Play.Frame, false, false);
            }
            string name = Gamer.SignedInGamers[0].Gamertag;
            // The scores sit under the song named "beat", in the Standard table for P1.
            XmlNodeList scores = XmlNodes("Songs/Song[Name='beat']/HighScores/Standard/P1/Score");
            Assert.Equal(new[] { "700", "500", "300" }, scores.Cast<XmlNode>().Select(s => s.SelectSingleNode("Score").InnerText));
            Assert.Equal(name, scores[0].SelectSingleNode("Name").InnerText);

            HighScoreScreen table = new HighScoreScreen("beat", (float)WorldRules.LoadedSongs[0].Duration.TotalSeconds, 0);
            // The table lists each entry as "name: score" on its own line.
            Assert.StartsWith(name + ": 700\n" + name + ": 500\n" + name + ": 300\n", Play.Get<string>(table, "standardScores"));

            // A config that is not well-formed shows an empty table.
            File.WriteAllText(ConfigFile, "<UserConfig><Songs>");
            Assert.Equal("", Play.Get<string>(new HighScoreScreen("beat", 1, 0), "title"));
        });

        [Fact]
        public void GamePlayOptionsOpenTheSettingsMenusThatChangeTheRules() => Paid(() =>
        {
            WorldRules.GameMode = 3;
            OptionsMenuScreen options = new OptionsMenuScreen();
            Play.Screens.AddScreen(options);
            // Entry 6 opens the game settings, whose entries 0, 2 and 3 open the world, enemy and
            // power-up menus.
            Choose(options, 6);
            GameSettingsMenuScreen settings = Assert.IsType<GameSettingsMenuScreen>(Play.Top);

            Choose(settings, 0);
            MenuScreen world = Assert.IsType<WorldSettingsMenuScreen>(Play.Top);
            // DPadRight on maximum enemies adds 10 to the default, and DPadLeft on ring size takes
            // 10 off.
            Choose(world, 0, Buttons.DPadRight);
            Assert.Equal(WorldRules.defaultMaxEnemies + 10, WorldRules.MaxEnemies);
            Choose(world, 1);
            Assert.Equal(0, WorldRules.ArenaShape);
            Choose(world, 5, Buttons.DPadLeft);
            Assert.Equal(WorldRules.defaultRingSize - 10, WorldRules.RingSize);

            Choose(settings, 2);
            MenuScreen enemies = Assert.IsType<EnemySettingsMenuScreen>(Play.Top);
            System.Func<bool>[] collide = { () => WorldRules.BaronCollisions, () => WorldRules.DartCollisions, () => WorldRules.MellowCollisions,
                () => WorldRules.SeekerCollisions, () => WorldRules.SpazCollisions, () => WorldRules.WreckerCollisions };
            for (int i = 0; i < collide.Length; i++)
            {
                // Each enemy menu lists Collisions after Life.
                Choose(enemies, i);
                Choose((MenuScreen)Play.Top, 7);
                Assert.True(collide[i]());
            }
            // Enemy menus are not closed between rounds, so the last one opened, for the Wrecker,
            // is on top.
            Assert.IsType<WreckerSettingsMenuScreen>(Play.Top);

            Choose(settings, 3);
            MenuScreen powerUps = Assert.IsType<PowerUpSettingsMenuScreen>(Play.Top);
            Choose(powerUps, 0);
            // A on entry 0 adds 1 to the minimum timer, and A on entry 3 flips the stackable
            // default.
            Assert.Equal(WorldRules.defaultMinPowerUpTimer + 1, WorldRules.MinPowerUpTimer);
            Choose(powerUps, 3);
            Assert.Equal(!WorldRules.defaultPowerUpStackable, WorldRules.PowerUpStackable);
        });
    }
}
