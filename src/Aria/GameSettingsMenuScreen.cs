/*
 * Game settings menu with four entries (world, ship, enemy and power-up settings); selecting one
 * hands a new instance of the matching settings screen to ScreenManager.AddScreen.
 */
namespace Aria
{
    /// <summary>
    /// The game settings menu screen is the screen the user can go to and alter configurable
    /// settings to override the default game settings.
    /// </summary>
    class GameSettingsMenuScreen : MenuScreen
    {
        /// <summary>
        /// The entries are kept as fields, and each one is wired to its own Selected handler in the
        /// constructor.
        /// </summary>
        MenuEntry worldSettingsMenuEntry = new MenuEntry("World Settings");
        MenuEntry shipSettingsMenuEntry = new MenuEntry("Ship Settings");
        MenuEntry enemySettingsMenuEntry = new MenuEntry("Enemy Settings");
        MenuEntry powerupSettingsMenuEntry = new MenuEntry("Power-up Settings");

        public GameSettingsMenuScreen()
        {
            worldSettingsMenuEntry.Selected += new System.EventHandler<PlayerEventArgs>(WorldSettingsMenuEntrySelected);
            shipSettingsMenuEntry.Selected += new System.EventHandler<PlayerEventArgs>(ShipSettingsMenuEntrySelected);
            enemySettingsMenuEntry.Selected += new System.EventHandler<PlayerEventArgs>(EnemySettingsMenuEntrySelected);
            powerupSettingsMenuEntry.Selected += new System.EventHandler<PlayerEventArgs>(PowerupSettingsMenuEntrySelected);

            // MenuEntries holds the entries in the order of these Add calls.
            MenuEntries.Add(worldSettingsMenuEntry);
            MenuEntries.Add(shipSettingsMenuEntry);
            MenuEntries.Add(enemySettingsMenuEntry);
            MenuEntries.Add(powerupSettingsMenuEntry);
        }

        /// <summary>
        /// Each selection builds a fresh screen, so no settings screen instance is reused between
        /// visits.
        /// </summary>
        void WorldSettingsMenuEntrySelected(object sender, System.EventArgs e)
        {
            ScreenManager.AddScreen(new WorldSettingsMenuScreen());
        }

        void ShipSettingsMenuEntrySelected(object sender, System.EventArgs e)
        {
            ScreenManager.AddScreen(new ShipSettingsMenuScreen());
        }

        void EnemySettingsMenuEntrySelected(object sender, System.EventArgs e)
        {
            ScreenManager.AddScreen(new EnemySettingsMenuScreen());
        }

        void PowerupSettingsMenuEntrySelected(object sender, System.EventArgs e)
        {
            ScreenManager.AddScreen(new PowerUpSettingsMenuScreen());
        }
    }
}
