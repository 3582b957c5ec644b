using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Aria
{
    /// <summary>
    /// Neon glow without custom effects: BeginDraw sends the scene to a render target, and Draw
    /// puts it on the screen with blurred copies (the scene shrunk to a quarter and a sixteenth,
    /// stretched back with linear filtering) added over it.
    /// </summary>
    class BloomComponent : DrawableGameComponent
    {
        const float glow = 0.8f;
        SpriteBatch spriteBatch;
        RenderTarget2D scene;
        RenderTarget2D quarter;
        RenderTarget2D sixteenth;

        public BloomComponent(Game game)
            : base(game)
        {
        }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);
            PresentationParameters pp = GraphicsDevice.PresentationParameters;
            scene = new RenderTarget2D(GraphicsDevice, pp.BackBufferWidth, pp.BackBufferHeight, false, pp.BackBufferFormat, pp.DepthStencilFormat);
            quarter = new RenderTarget2D(GraphicsDevice, pp.BackBufferWidth / 4, pp.BackBufferHeight / 4);
            sixteenth = new RenderTarget2D(GraphicsDevice, pp.BackBufferWidth / 16, pp.BackBufferHeight / 16);
        }

        /// <summary>Call before the scene is drawn.</summary>
        public void BeginDraw()
        {
            GraphicsDevice.SetRenderTarget(scene);
            GraphicsDevice.Clear(Color.Black);
        }

        public override void Draw(GameTime gameTime)
        {
            Shrink(scene, quarter);
            Shrink(quarter, sixteenth);
            GraphicsDevice.SetRenderTarget(null);
            spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.Opaque);
            spriteBatch.Draw(scene, GraphicsDevice.Viewport.Bounds, Color.White);
            spriteBatch.End();
            spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.Additive, SamplerState.LinearClamp);
            spriteBatch.Draw(quarter, GraphicsDevice.Viewport.Bounds, Color.White * glow);
            spriteBatch.Draw(sixteenth, GraphicsDevice.Viewport.Bounds, Color.White * glow);
            spriteBatch.End();
        }

        void Shrink(Texture2D source, RenderTarget2D target)
        {
            GraphicsDevice.SetRenderTarget(target);
            spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.Opaque, SamplerState.LinearClamp);
            spriteBatch.Draw(source, target.Bounds, Color.White);
            spriteBatch.End();
        }
    }
}
