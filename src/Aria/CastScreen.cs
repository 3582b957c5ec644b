/*
 * Shows a static legend of the game's ships, enemies and power-ups over the faded screen behind
 * it, and closes on menu cancel. On the first Draw call it lays out three columns and seven rows
 * from the viewport size. It also builds every outline once, already translated to its screen
 * slot, so later frames only draw. Each frame, Draw fades the back buffer, paints a bordered box
 * and writes the headings and labels with SpriteBatch. It then strokes the stored polygons with a
 * LineBatch whose projection uses pixel coordinates, so the text and the outlines share one
 * layout.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Aria
{
    class CastScreen : GameScreen
    {
        /// <summary>
        /// Four copies of the same player outline, one per player row, each pre-rotated and placed
        /// in column one; they differ only in position and in the colour Draw gives them.
        /// </summary>
        private VectorPolygon  ship1Polygon;
        private VectorPolygon  ship2Polygon;
        private VectorPolygon  ship3Polygon;
        private VectorPolygon  ship4Polygon;
        /// <summary>
        /// Enemy outlines are plain circles sized by the matching WorldRules radius, so this legend
        /// follows any change to those radii.
        /// </summary>
        private VectorPolygon  mellowPolygon;
        private VectorPolygon  spazPolygon;
        private VectorPolygon  dartPolygon;
        private VectorPolygon  wreckerPolygon;
        private VectorPolygon  seekerPolygon;
        private VectorPolygon  baronPolygon;
        /// <summary>
        /// Each power-up is a pair of concentric circles, an outer ring of radius 16 and an inner
        /// one of radius 10, placed with one shared translation.
        /// </summary>
        private VectorPolygon  attackPolygon;
        private VectorPolygon  innerAttackPolygon;
        private VectorPolygon  regenPolygon;
        private VectorPolygon  innerRegenPolygon;
        private VectorPolygon  shieldPolygon;
        private VectorPolygon  innerShieldPolygon;
        private VectorPolygon  bombPolygon;
        private VectorPolygon  innerBombPolygon;
        private VectorPolygon  multiPolygon;
        private VectorPolygon  innerMultiPolygon;

        /// <summary>
        /// Created in createPolygons, so it stays null until the first Draw.
        /// </summary>
        private LineBatch      lineBatch;

        private Viewport       viewport;
        private Vector2        viewportSize;
        /// <summary>
        /// Stays set until the first Draw has built the layout. createPolygons runs there rather
        /// than in the constructor and reads the graphics device through ScreenManager at that
        /// point, so the layout is fixed to the viewport size seen then.
        /// </summary>
        private bool           firstUpdate = true;

        /// <summary>
        /// Column x positions and row y positions in pixels, computed once in createPolygons and
        /// shared by the text labels and the polygon translations.
        /// </summary>
        private float          col1, col2, col3;
        private float          row0, row1, row2, row3, row4, row5, row6;

        public CastScreen()
        {
            // Quarter-second fade in and out.
            TransitionOnTime  = TimeSpan.FromSeconds(0.25);
            TransitionOffTime = TimeSpan.FromSeconds(0.25);
        }

        /// <summary>
        /// Reads the viewport, builds the line batch and sets every layout coordinate and polygon.
        /// Draw must call it before using viewport, the columns or any polygon, which the
        /// firstUpdate check guarantees.
        /// </summary>
        public void createPolygons()
        {
            viewport     = ScreenManager.GraphicsDevice.Viewport;
            viewportSize = new Vector2(viewport.Width, viewport.Height);

            lineBatch = new LineBatch(ScreenManager.GraphicsDevice);
            // An off-center orthographic projection with top 0 and bottom at the viewport height
            // puts the origin at the top left with y growing downward. This is the same pixel
            // space SpriteBatch text uses, so an outline at (col1, row1) sits beside the label
            // drawn on that row.
            lineBatch.SetProjection(Matrix.CreateOrthographicOffCenter(0, ScreenManager.GraphicsDevice.Viewport.Width, ScreenManager.GraphicsDevice.Viewport.Height, 0, 0f, 1f));

            // Rotation of 0.75 turns, 3π/2 radians, about Z, applied before the translation. With
            // XNA row vectors, preMatrix * postMatrix rotates the outline around its own origin
            // and then moves it; the reverse product would swing it around the screen origin
            // instead.
            Matrix preMatrix = Matrix.CreateRotationZ(0.75f * MathHelper.TwoPi);
            Matrix postMatrix;

            // Fractions of the viewport: at 1280 by 720, col1 is 160, col2 about 492 and col3
            // about 853. row0 is 144, and each following row is 70 pixels lower, so row6 is always
            // row0 plus 420, here 564.
            col1 = viewportSize.X * (1.0f/8.0f);
            col2 = viewportSize.X * (1.0f/2.6f);
            col3 = viewportSize.X * (1.0f/1.5f);
            row0 = viewportSize.Y * (1.0f/5.0f);
            row1 = row0 + 70;
            row2 = row1 + 70;
            row3 = row2 + 70;
            row4 = row3 + 70;
            row5 = row4 + 70;
            row6 = row5 + 70;

            // ship1
            ship1Polygon = VectorPolygon.CreatePlayer();
            postMatrix = Matrix.CreateTranslation(col1, row1, 0);
            ship1Polygon.Transform(preMatrix * postMatrix);

            // ship2
            ship2Polygon = VectorPolygon.CreatePlayer();
            postMatrix = Matrix.CreateTranslation(col1, row2, 0);
            ship2Polygon.Transform(preMatrix * postMatrix);

            // ship3
            ship3Polygon = VectorPolygon.CreatePlayer();
            postMatrix = Matrix.CreateTranslation(col1, row3, 0);
            ship3Polygon.Transform(preMatrix * postMatrix);

            // ship4
            ship4Polygon = VectorPolygon.CreatePlayer();
            postMatrix = Matrix.CreateTranslation(col1, row4, 0);
            ship4Polygon.Transform(preMatrix * postMatrix);


            // mellow
            mellowPolygon = VectorPolygon.CreateCircle(Vector2.Zero, WorldRules.MellowRadius, 32);
            // Circles are built around the origin, so translating alone centres them on the slot;
            // no rotation is needed.
            postMatrix = Matrix.CreateTranslation(col2, row1, 0);
            mellowPolygon.Transform(postMatrix);

            // spaz
            spazPolygon = VectorPolygon.CreateCircle(Vector2.Zero, WorldRules.SpazRadius, 32);
            postMatrix = Matrix.CreateTranslation(col2, row2, 0);
            spazPolygon.Transform(postMatrix);

            // dart
            dartPolygon = VectorPolygon.CreateCircle(Vector2.Zero, WorldRules.DartRadius, 32);
            postMatrix = Matrix.CreateTranslation(col2, row3, 0);
            dartPolygon.Transform(postMatrix);

            // wrecker
            wreckerPolygon = VectorPolygon.CreateCircle(Vector2.Zero, WorldRules.WreckerRadius, 32);
            postMatrix = Matrix.CreateTranslation(col2, row4, 0);
            wreckerPolygon.Transform(postMatrix);

            // seeker
            seekerPolygon = VectorPolygon.CreateCircle(Vector2.Zero, WorldRules.SeekerRadius, 32);
            postMatrix = Matrix.CreateTranslation(col2, row5, 0);
            seekerPolygon.Transform(postMatrix);

            // baron
            baronPolygon = VectorPolygon.CreateCircle(Vector2.Zero, WorldRules.BaronRadius, 32);
            postMatrix = Matrix.CreateTranslation(col2, row6, 0);
            baronPolygon.Transform(postMatrix);

            // attack
            attackPolygon = VectorPolygon.CreateCircle(Vector2.Zero, 16f, 32);
            // The inner ring uses 16 points instead of 32 and gets the same translation as the
            // outer ring, which keeps the pair concentric.
            innerAttackPolygon = VectorPolygon.CreateCircle(Vector2.Zero, 10f, 16);
            postMatrix = Matrix.CreateTranslation(col3, row1, 0);
            attackPolygon.Transform(postMatrix);
            innerAttackPolygon.Transform(postMatrix);

            // regen
            regenPolygon = VectorPolygon.CreateCircle(Vector2.Zero, 16f, 32);
            innerRegenPolygon = VectorPolygon.CreateCircle(Vector2.Zero, 10f, 16);
            postMatrix = Matrix.CreateTranslation(col3, row2, 0);
            regenPolygon.Transform(postMatrix);
            innerRegenPolygon.Transform(postMatrix);

            // shield
            shieldPolygon = VectorPolygon.CreateCircle(Vector2.Zero, 16f, 32);
            innerShieldPolygon = VectorPolygon.CreateCircle(Vector2.Zero, 10f, 16);
            postMatrix = Matrix.CreateTranslation(col3, row3, 0);
            shieldPolygon.Transform(postMatrix);
            innerShieldPolygon.Transform(postMatrix);

            // bomb
            bombPolygon = VectorPolygon.CreateCircle(Vector2.Zero, 16f, 32);
            innerBombPolygon = VectorPolygon.CreateCircle(Vector2.Zero, 10f, 16);
            postMatrix = Matrix.CreateTranslation(col3, row4, 0);
            bombPolygon.Transform(postMatrix);
            innerBombPolygon.Transform(postMatrix);

            // multI
            multiPolygon = VectorPolygon.CreateCircle(Vector2.Zero, 16f, 32);
            innerMultiPolygon = VectorPolygon.CreateCircle(Vector2.Zero, 10f, 16);
            postMatrix = Matrix.CreateTranslation(col3, row5, 0);
            multiPolygon.Transform(postMatrix);
            innerMultiPolygon.Transform(postMatrix);
        }

        /// <summary>
        /// Closes the screen when the player cancels.
        /// </summary>
        public override void HandleInput(InputState input)
        {
            if (input.MenuCancel)
                ExitScreen();
        }

        /// <summary>
        /// Draws the cast of characters.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            // Dims whatever lies behind this screen by two thirds of the transition alpha; fully
            // on, 255 * 2 / 3 gives 170.
            ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 2 / 3);

            // Must come before the box maths below, which reads the viewport field that
            // createPolygons fills.
            if (firstUpdate)
            {
                createPolygons();
                firstUpdate = false;
            }

            // Draw the instructions box
            Rectangle boxRect = new Rectangle(viewport.Width / 6, viewport.Height / 6,
                                             (int)(viewport.Width / 1.5), (int)(viewport.Height / 1.5));

            // The background includes a border somewhat larger than the content.
            boxRect.X -= (int)(boxRect.Width * 0.1f);
            // Y is shifted using the original Height before Height grows below; doing the size
            // changes ahead of the shifts would offset the box. At 1280 by 720 the box goes from
            // (213, 120, 853, 480) to (128, 72, 1023, 576), with its centre unchanged.
            boxRect.Y -= (int)(boxRect.Height * 0.1f); ;
            boxRect.Width += (int)(boxRect.Width * 0.2f);
            boxRect.Height += (int)(boxRect.Height * 0.2f);

            // One pixel larger on every side. It is drawn first in grey and then covered by the
            // black box, which leaves a one-pixel grey outline.
            Rectangle backgroundRect = new Rectangle(boxRect.X - 1, boxRect.Y - 1,
                                                       boxRect.Width + 2, boxRect.Height + 2);

            // Alpha scales 192 by TransitionAlpha/255, so the grey reaches 192 when fully on and 0
            // when fully off; the black box below reaches 232.
            ScreenManager.DrawRectangle(backgroundRect,
                                        new Color((byte)128, (byte)128, (byte)128, (byte)((192f * TransitionAlpha) / 255)));
            ScreenManager.DrawRectangle(boxRect,
                                        new Color((byte)0, (byte)0, (byte)0, (byte)((232f * TransitionAlpha) / 255)));

            Color   textColor = Color.White;
            // The title sits at one eighth of each dimension, above the column headings at row0.
            Vector2 position = new Vector2(viewportSize.X * (1.0f/8.0f),
                                           viewportSize.Y * (1.0f/8.0f));

            ScreenManager.SpriteBatch.Begin();
            // Headings fade with TransitionAlpha, while the item labels use fixed opaque colours
            // that match their outlines.
            ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, "Cast of characters", 
                new Vector2(position.X, position.Y), new Color(textColor.R, textColor.G, textColor.B, TransitionAlpha));
            
            ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, "Ships", 
                new Vector2(col1, row0), new Color(textColor.R, textColor.G, textColor.B, TransitionAlpha));
            // Labels sit 64 pixels to the right of the column x, where the outline is centred.
            ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, "Player1", 
                new Vector2(col1+64.0f, row1), Color.Lime);
            ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, "Player2", 
                new Vector2(col1+64.0f, row2), Color.CornflowerBlue);
            ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, "Player3", 
                new Vector2(col1+64.0f, row3), Color.Fuchsia);
            ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, "Player4", 
                new Vector2(col1+64.0f, row4), Color.Red);

            ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, "Enemies", 
                new Vector2(col2, row0), new Color(textColor.R, textColor.G, textColor.B, TransitionAlpha));
            ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, "Mellow", 
                new Vector2(col2+64.0f, row1), Color.Wheat);
            ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, "Spaz", 
                new Vector2(col2+64.0f, row2), Color.Yellow);
            ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, "Dart", 
                new Vector2(col2+64.0f, row3), Color.Orange);
            ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, "Wrecker", 
                new Vector2(col2+64.0f, row4), Color.Red);
            ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, "Seeker", 
                new Vector2(col2+64.0f, row5), Color.PaleGoldenrod);
            ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, "Baron", 
                new Vector2(col2+64.0f, row6), Color.White);

            ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, "Power ups", 
                new Vector2(col3, row0), new Color(textColor.R, textColor.G, textColor.B, TransitionAlpha));
            ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, "Attack", 
                new Vector2(col3+64.0f, row1), Color.Salmon);
            ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, "Regen Rate", 
                new Vector2(col3+64.0f, row2), Color.RoyalBlue);
            ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, "Shield Max", 
                new Vector2(col3+64.0f, row3), Color.Aquamarine);
            ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, "Bomb", 
                new Vector2(col3+64.0f, row4), Color.Violet);
            ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, "Multiplier", 
                new Vector2(col3+64.0f, row5), Color.Gold);
            // SpriteBatch ends before the line batch begins, so the two batches never overlap, and
            // the outlines are drawn after the text.
            ScreenManager.SpriteBatch.End();

            // set up for vector rendering
            lineBatch.Begin();

            lineBatch.DrawPolygon(ship1Polygon,  Color.Lime);
            lineBatch.DrawPolygon(ship2Polygon,  Color.CornflowerBlue);
            lineBatch.DrawPolygon(ship3Polygon,  Color.Fuchsia);
            lineBatch.DrawPolygon(ship4Polygon,  Color.Red);

            lineBatch.DrawPolygon(mellowPolygon,  Color.Wheat);
            lineBatch.DrawPolygon(spazPolygon,    Color.Yellow);
            lineBatch.DrawPolygon(dartPolygon,    Color.Orange);
            lineBatch.DrawPolygon(wreckerPolygon, Color.Red);
            lineBatch.DrawPolygon(seekerPolygon,  Color.PaleGoldenrod);
            lineBatch.DrawPolygon(baronPolygon,   Color.White);

            lineBatch.DrawPolygon(attackPolygon,       Color.Salmon);
            // Inner rings are drawn with the extra true argument and outer rings without it, both
            // in the power-up's label colour.
            lineBatch.DrawPolygon(innerAttackPolygon,  Color.Salmon, true);
            lineBatch.DrawPolygon(regenPolygon,        Color.RoyalBlue);
            lineBatch.DrawPolygon(innerRegenPolygon,   Color.RoyalBlue, true);
            lineBatch.DrawPolygon(shieldPolygon,       Color.Aquamarine);
            lineBatch.DrawPolygon(innerShieldPolygon,  Color.Aquamarine, true);
            lineBatch.DrawPolygon(bombPolygon,         Color.Violet);
            lineBatch.DrawPolygon(innerBombPolygon,    Color.Violet, true);
            lineBatch.DrawPolygon(multiPolygon,        Color.Gold);
            lineBatch.DrawPolygon(innerMultiPolygon,   Color.Gold, true);

            lineBatch.End();
        }
    }
}
