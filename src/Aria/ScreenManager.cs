/*
 * Runs a stack of game screens, with the last in the list on top. Each update walks a copy of the
 * stack from top to bottom. The topmost screen that is transitioning on or active takes the input,
 * and every non-popup among those covers the screens beneath it. Drawing then goes bottom to top,
 * skipping hidden screens. Screens added before initialization get their content in LoadContent,
 * and later ones get it as they are added.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Aria
{
    /// <summary>
    /// Keeps the stack of screens: updates them top first, gives input to the topmost active
    /// one, tells the lower ones when they are covered (a popup does not cover), and draws them
    /// bottom first.
    /// </summary>
    class ScreenManager : DrawableGameComponent
    {
        readonly List<GameScreen> screens = new List<GameScreen>();
        /// <summary>
        /// This list is reused each frame as a work list, so screens added or removed during an
        /// update do not disturb the walk over the stack.
        /// </summary>
        readonly List<GameScreen> screensToUpdate = new List<GameScreen>();
        readonly InputState input = new InputState();
        SpriteBatch spriteBatch;
        SpriteFont font;
        Texture2D blankTexture;
        bool isInitialized;

        public SpriteBatch SpriteBatch { get { return spriteBatch; } }

        /// <summary>The main font, shared by all screens.</summary>
        public SpriteFont Font { get { return font; } }

        public ScreenManager(Game game)
            : base(game)
        {
        }

        public override void Initialize()
        {
            base.Initialize();
            // The flag is set after the base call, which runs LoadContent. So any screen added
            // before this point is loaded by the loop in LoadContent rather than by AddScreen.
            isInitialized = true;
        }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);
            font = Game.Content.Load<SpriteFont>("Fonts/retroLarge");
            blankTexture = Game.Content.Load<Texture2D>("Textures/blank");
            foreach (GameScreen screen in screens)
                screen.LoadContent();
        }

        protected override void UnloadContent()
        {
            foreach (GameScreen screen in screens)
                screen.UnloadContent();
        }

        public override void Update(GameTime gameTime)
        {
            input.Update();
            screensToUpdate.Clear();
            screensToUpdate.AddRange(screens);
            bool otherScreenHasFocus = false;
            bool coveredByOtherScreen = false;
            while (screensToUpdate.Count > 0)
            {
                GameScreen screen = screensToUpdate[screensToUpdate.Count - 1];
                screensToUpdate.RemoveAt(screensToUpdate.Count - 1);
                screen.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
                // Example: a popup sits above an active gameplay screen. The popup handles the
                // input and takes focus, but because it is a popup the gameplay screen is told
                // only that it lacks focus, not that it is covered.
                if (screen.ScreenState == ScreenState.TransitionOn || screen.ScreenState == ScreenState.Active)
                {
                    if (!otherScreenHasFocus)
                    {
                        screen.HandleInput(input);
                        otherScreenHasFocus = true;
                    }
                    if (!screen.IsPopup)
                        coveredByOtherScreen = true;
                }
            }
        }

        public override void Draw(GameTime gameTime)
        {
            // The loop walks a copy, so a screen that adds or removes screens while drawing does
            // not break the enumeration.
            foreach (GameScreen screen in screens.ToArray())
            {
                if (screen.ScreenState != ScreenState.Hidden)
                    screen.Draw(gameTime);
            }
        }

        public void AddScreen(GameScreen screen)
        {
            screen.ScreenManager = this;
            screen.IsExiting = false;
            if (isInitialized)
                screen.LoadContent();
            screens.Add(screen);
        }

        public void RemoveScreen(GameScreen screen)
        {
            if (isInitialized)
                screen.UnloadContent();
            screens.Remove(screen);
            // The screen is also dropped from the work list, so a screen removed mid-update is not
            // updated again this frame.
            screensToUpdate.Remove(screen);
        }

        public GameScreen[] GetScreens()
        {
            return screens.ToArray();
        }

        /// <summary>Darkens everything drawn so far; alpha 0 leaves it, 255 makes it black.</summary>
        public void FadeBackBufferToBlack(int alpha)
        {
            Viewport viewport = GraphicsDevice.Viewport;
            DrawRectangle(new Rectangle(0, 0, viewport.Width, viewport.Height), new Color(0, 0, 0, alpha));
        }

        /// <summary>Fills a rectangle; it opens and closes its own sprite batch.</summary>
        public void DrawRectangle(Rectangle rectangle, Color color)
        {
            spriteBatch.Begin();
            spriteBatch.Draw(blankTexture, rectangle, color);
            spriteBatch.End();
        }
    }
}
