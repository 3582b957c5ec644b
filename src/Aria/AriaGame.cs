using Microsoft.Xna.Framework;

namespace Aria
{
    /// <summary>
    /// The game: 1280x720, content under "Content", the rules at their defaults, the audio
    /// manager as a component (updated once a frame) and a service, and the screen manager
    /// starting with the background and the main menu.
    /// </summary>
    class AriaGame : Game
    {
        readonly GraphicsDeviceManager graphics;

        public AriaGame()
        {
            Content.RootDirectory = "Content";
            graphics = new GraphicsDeviceManager(this);
            graphics.PreferredBackBufferWidth = 1280;
            graphics.PreferredBackBufferHeight = 720;
            WorldRules.LoadDefaults();

            AudioManager audio = new AudioManager(this, "Content/Audio/Aria.xgs", "Content/Audio/Aria.xwb", "Content/Audio/Aria.xsb");
            Components.Add(audio);
            Services.AddService(typeof(AudioManager), audio);

            ScreenManager screenManager = new ScreenManager(this);
            Components.Add(screenManager);
            screenManager.AddScreen(new BackgroundScreen());
            screenManager.AddScreen(new MainMenuScreen());
        }

        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.Black);
            base.Draw(gameTime);
        }
    }

    static class Program
    {
        static void Main()
        {
            using (AriaGame game = new AriaGame())
                game.Run();
        }
    }
}
