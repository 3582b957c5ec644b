/*
 * Shows a credits popup that steps through fifteen slides, indices 0 to 14, each made of a title,
 * a name line and a smaller message line. HandleInput and Update share slideNumber and slideTimer:
 * Update moves to the next slide every five seconds and maps the current index to its three
 * strings, while HandleInput advances or exits on demand and resets the timer. Draw only renders
 * the strings Update last set, over a dimmed box.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System;

namespace Aria
{
    class CreditsMenuScreen : GameScreen
    {
        /// <summary>
        /// Text for the current slide, rewritten by Update from slideNumber and drawn by Draw; all
        /// three start empty in the constructor.
        /// </summary>
        string title;
        string name;
        string message;
        SpriteFont smallFont;
        /// <summary>
        /// Index of the slide being shown; starts at 0 and is raised both by the timer in Update
        /// and by a select press in HandleInput.
        /// </summary>
        int slideNumber;
        /// <summary>
        /// Index of the last slide rather than a count: case 14 is the final slide, and HandleInput
        /// exits on select once slideNumber has reached this value.
        /// </summary>
        int numberOfSlides = 14;
        /// <summary>
        /// Value from 0 to 255, drawn once per screen, that picks which text slide 10 shows.
        /// </summary>
        int rand;
        /// <summary>
        /// Seconds since the slide last changed; both a timed advance and a select press reset it,
        /// so a manually chosen slide gets its full display time.
        /// </summary>
        float slideTimer;
        /// <summary>
        /// Seconds each slide stays up before Update moves on automatically.
        /// </summary>
        float slideChangeTime = 5;
        public CreditsMenuScreen()
        {
            title = "";
            name = "";
            message = "";
            slideNumber = 0;
            slideTimer = 0;
            // Quarter-second fade-in and fade-out timings handed to the GameScreen base.
            TransitionOnTime = TimeSpan.FromSeconds(0.25);
            TransitionOffTime = TimeSpan.FromSeconds(0.25);
            // The local Random hides the field of the same name only inside this constructor; its
            // single Next(256) result, 0 to 255, is stored in the field.
            Random rand = new Random();
            this.rand = rand.Next(256);
        }
        public override void LoadContent()
        {
            // Smaller font used only for the message line; title and name use the screen manager's
            // shared font.
            smallFont = ScreenManager.Game.Content.Load<SpriteFont>("Fonts/retroSmall");
        }
        public override void HandleInput(InputState input)
        {
            // Select advances one slide and restarts the timer. Once slide 14 or a later index is
            // showing, it closes the screen instead, so from the start the fifteenth press exits.
            if (input.MenuSelect)
            {
                slideTimer = 0;
                if (slideNumber < numberOfSlides)
                    slideNumber++;
                else
                    ExitScreen();
            }
            else if (input.MenuCancel)
            {
                    // Cancel leaves the credits at once from any slide.
                    ExitScreen();
            }
        }
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            // Accumulates frame time in seconds. Once the total passes five, the index goes up by
            // one and the timer restarts, so slide 0 becomes slide 1 just after five seconds.
            slideTimer += (float)gameTime.ElapsedGameTime.TotalSeconds;
            // This path has no upper limit, so when left alone the index climbs past 14. Those
            // indices match no case below, and slide 14's strings stay on screen until the player
            // exits.
            if (slideTimer > slideChangeTime)
            {
                slideNumber++;
                slideTimer = 0;
            }
            // The strings are reassigned every frame from the current index, so any change to
            // slideNumber shows on the next Update; an index with no case leaves the previous
            // strings in place.
            switch (slideNumber)
            {
                case 0:
                    title = "Inspiration:";
                    name = "VECTOR RUMBLE";
                    message = "Copyright  Microsoft 2008";
                    break;
                case 1:
                    title = "Owner of the XBox:";
                    name = "Tom Brenner";
                    message = "... I really need to get my own 360, eh?";
                    break;
                case 2:
                    title = "Inspiration:";
                    name = "Geometry Wars";
                    message = "Copyright 2009 Bizarre Creations Ltd";
                    break;
                case 3:
                    title = "Inspiration:";
                    name = "VECK";
                    message = "By Ayden Wolf";
                    break;
                case 4:
                    title = "Inspiration:";
                    name = "Echoes";
                    message = "Copyright Binary Zoo Studios 2007";
                    break;
                case 5:
                    title = "Inspiration:";
                    name = "Bubble Bobble";
                    message = "Copyright Taito Corporation 1986";
                    break;
                case 6:
                    title = "Backstory NOT by:";
                    name = "Everyone, but especially not Wes";
                    message = "Man of INaction";
                    break;
                case 7:
                    title = "Title design NOT by:";
                    name = "Everyone, but QXLvii, and especially not Ruth";
                    message = "....but it's the thought that counts, dearest";
                    break;
                case 8:
                    title = "Cover art heavily influenced, like most of it by:";
                    name = "QXLvii";
                    message = "\"I did it for the lulz, and because Kip scares me.\"";
                    break;
                case 9:
                    title = "Testing almost by:";
                    name = "Carl Hobart";
                    message = "Boldly going nowhere";
                    break;
                case 10:
                    // Chooses slide 10's text from the value fixed in the constructor, so the same
                    // entry shows for the life of this screen. Only 0 to 17 have cases, so for the
                    // other 238 values this slide keeps slide 9's strings.
                    switch(rand)
                    {
                        case 0:
                            title = "";
                            name = "Every living thing dies alone.";
                            message = "";
                            break;
                        case 1:
                            title = "Special thanks to:";
                            name = "Dearest Lorna...";
                            message = "....wherever you are";
                            break;
                        case 2:
                            title = "Special thanks to:";
                            name = "Delia... Mara...";
                            message = "You are beautiful beyond words.  \nMay no happiness elude you, nor any desire go unfullfilled.";
                            break;
                        case 3:
                            title = "Special thanks to:";
                            name = "Helen";
                            message = "";
                            break;
                        case 4:
                            title = "Special thanks to:";
                            name = "Nora";
                            message = "Adorable always.";
                            break;
                        case 5:
                            title = "Special thanks to:";
                            name = "Dinosaur comics";
                            message = "Copyright Ryan North";
                            break;
                        case 6:
                            title = "Special thanks to:";
                            name = "Victor";
                            message = "Pillar of intellectual honesty and quintessential man";
                            break;
                        case 7:
                            title = "Special thanks to:";
                            name = "Apathy";
                            message = "....getting me through another day";
                            break;
                        case 8:
                            title = "Special thanks to:";
                            name = "Carl";
                            message = "Seriously ladies... check this guy out!";
                            break;
                        case 9:
                            title = "Special thanks to:";
                            name = "Sam";
                            message = "Engaged idealist.";
                            break;
                        case 10:
                            title = "Special thanks to:";
                            name = "Wes";
                            message = "Man of incredible talent and intelligence... \n...who knows how to apply both.  \nAs close to a role-model as I've had.";
                            break;
                        case 11:
                            title = "Special thanks to:";
                            name = "Felix";
                            message = "Humorous, talented, and good-natured.";
                            break;
                        case 12:
                            title = "Special thanks to:";
                            name = "Edith";
                            message = "You are beautiful in body and mind.";
                            break;
                        case 13:
                            title = "Special thanks to:";
                            name = "Ruth";
                            message = "Sorry about the French homework, love.";
                            break;
                        case 14:
                            title = "Special thanks to:";
                            name = "That cat";
                            message = "Sorry I chased you.";
                            break;
                        case 15:
                            title = "Special thanks to:";
                            name = "Gwen";
                            message = "Nothing personal, I'm sure you understand.";
                            break;
                        case 16:
                            title = "Special thanks to:";
                            name = "Midge";
                            message = "Who's a good girl?";
                            break;
                        case 17:
                            title = "Special thanks to:";
                            name = "Otto";
                            message = "lulz";
                            break;
                    }
                    break;
                case 11:
                    title = "Special thanks to:";
                    name = "The XNA community";
                    message = "All help was greatly appreciated.";
                    break;
                case 12:
                    title = "Special thanks to:";
                    name = "YOU, for supporting my education and livelihood";
                    message = "Every bit helps.";
                    break;
                case 13:
                    title = "Making the game and stuff:";
                    name = "KTB aka Zorvath aka Elnix aka DocVenom";
                    message = "Serious as a heart attack... and twice as deadly.";
                    break;
                case 14:
                    title = "Contact:";
                    name = "Send all comments, praise, concerns, hate-mail, threats, criticism, \nand sincere expressions of undying love and/or affection to:";
                    message = "author@mail.example";
                    break;
            }
            // Hands the frame to the base screen update after the slide text has been set.
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }
        public override void Draw(GameTime gameTime)
        {
            // Darken down any other screens that were drawn beneath the popup.
            ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 2 / 3);

            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            // Text starts a quarter of the way across and down the viewport. The name and message
            // each sit four main-font line heights below the line above: with a 20-pixel line
            // spacing, the name is 80 pixels under the title.
            Vector2 titlePosition = new Vector2(viewport.Width / 4, viewport.Height / 4);
            Vector2 namePosition = new Vector2(viewport.Width / 4, titlePosition.Y + ScreenManager.Font.LineSpacing * 4);
            Vector2 messagePosition = new Vector2(viewport.Width / 4, namePosition.Y + ScreenManager.Font.LineSpacing * 4);
            // White text whose alpha follows the screen transition, so it fades in and out
            // together with the box.
            Color color = new Color(255, 255, 255, TransitionAlpha);
            

            // The background includes a border somewhat larger than the text itself.
            Rectangle backgroundRectangle = new Rectangle(viewport.Width / 4, viewport.Height / 4, viewport.Width / 2, viewport.Height / 2);

            // Grows the centred half-size box by 10% on each side; for an 800x600 viewport,
            // (200,150,400,300) becomes (160,120,480,360). X and Y must shift before Width and
            // Height change, because all four steps use the original size.
            backgroundRectangle.X -= (int)(0.1f * backgroundRectangle.Width);
            backgroundRectangle.Y -= (int)(0.1f * backgroundRectangle.Height);
            backgroundRectangle.Width += (int)(0.2f * backgroundRectangle.Width);
            backgroundRectangle.Height += (int)(0.2f * backgroundRectangle.Height);
            // Grey border one pixel larger on every side; it is drawn first so the black fill
            // covers everything but its edge.
            Rectangle backgroundRectangleOutline = new Rectangle(backgroundRectangle.X - 1,
                backgroundRectangle.Y - 1, backgroundRectangle.Width + 2, backgroundRectangle.Height + 2);

            // Draw the background rectangle.
            ScreenManager.DrawRectangle(backgroundRectangleOutline, new Color(128, 128, 128, (int)(192 * TransitionAlpha / 255)));
            // Both fills scale a fixed alpha (192 and 232) by TransitionAlpha/255, so the box
            // fades with the screen. At a TransitionAlpha of 128, the black fill's alpha is
            // 232*128/255 = 116 after integer division.
            ScreenManager.DrawRectangle(backgroundRectangle, new Color(0, 0, 0, (int)(232 * TransitionAlpha / 255)));

            ScreenManager.SpriteBatch.Begin();
            ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, title, titlePosition, color);
            ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, name, namePosition, color);
            // The message uses the smaller font, but its position was spaced using the main font's
            // line height.
            ScreenManager.SpriteBatch.DrawString(smallFont, message, messagePosition, color);
            ScreenManager.SpriteBatch.End();
        }
    }
}
