// Stand-in for XNA's GamePad (the pad is a device): real pads pass through to MonoGame's, and
// while player one has no pad the keyboard stands in for it: W/A/S/D left stick, I/J/K/L right
// stick, arrows D-pad, Enter A, Escape B, P Start, Backspace Back, Q/E left/right bumper, Z/C
// left/right trigger.
extern alias MonoGame;

namespace Microsoft.Xna.Framework.Input
{
    public static class GamePad
    {
        public static GamePadState GetState(PlayerIndex playerIndex)
        {
            GamePadState state = MonoGame::Microsoft.Xna.Framework.Input.GamePad.GetState(playerIndex);
            if (state.IsConnected || playerIndex != PlayerIndex.One)
                return state;
            KeyboardState keys = Keyboard.GetState();
            Buttons buttons = 0;
            if (keys.IsKeyDown(Keys.Enter)) buttons |= Buttons.A;
            if (keys.IsKeyDown(Keys.Escape)) buttons |= Buttons.B;
            if (keys.IsKeyDown(Keys.P)) buttons |= Buttons.Start;
            if (keys.IsKeyDown(Keys.Back)) buttons |= Buttons.Back;
            if (keys.IsKeyDown(Keys.Q)) buttons |= Buttons.LeftShoulder;
            if (keys.IsKeyDown(Keys.E)) buttons |= Buttons.RightShoulder;
            return new GamePadState(
                new GamePadThumbSticks(Stick(keys, Keys.W, Keys.A, Keys.S, Keys.D), Stick(keys, Keys.I, Keys.J, Keys.K, Keys.L)),
                new GamePadTriggers(keys.IsKeyDown(Keys.Z) ? 1f : 0f, keys.IsKeyDown(Keys.C) ? 1f : 0f),
                new GamePadButtons(buttons),
                new GamePadDPad(Pressed(keys, Keys.Up), Pressed(keys, Keys.Down), Pressed(keys, Keys.Left), Pressed(keys, Keys.Right)));
        }

        public static bool SetVibration(PlayerIndex playerIndex, float leftMotor, float rightMotor)
        {
            return MonoGame::Microsoft.Xna.Framework.Input.GamePad.SetVibration(playerIndex, leftMotor, rightMotor);
        }

        /// <summary>Up is positive Y, as on a pad.</summary>
        static Vector2 Stick(KeyboardState keys, Keys up, Keys left, Keys down, Keys right)
        {
            Vector2 v = new Vector2((keys.IsKeyDown(right) ? 1 : 0) - (keys.IsKeyDown(left) ? 1 : 0),
                (keys.IsKeyDown(up) ? 1 : 0) - (keys.IsKeyDown(down) ? 1 : 0));
            return v == Vector2.Zero ? v : Vector2.Normalize(v);
        }

        static ButtonState Pressed(KeyboardState keys, Keys key)
        {
            return keys.IsKeyDown(key) ? ButtonState.Pressed : ButtonState.Released;
        }
    }
}
