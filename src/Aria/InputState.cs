using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace Aria
{
    /// <summary>
    /// The current and previous state of all four pads. A press counts once, on the update in
    /// which the button goes down; a stick counts as a D-pad push past half way.
    /// </summary>
    class InputState
    {
        public const int MaxInputs = 4;
        public readonly GamePadState[] CurrentGamePadStates = new GamePadState[MaxInputs];
        public readonly GamePadState[] LastGamePadStates = new GamePadState[MaxInputs];

        public void Update()
        {
            for (int i = 0; i < MaxInputs; i++)
            {
                LastGamePadStates[i] = CurrentGamePadStates[i];
                CurrentGamePadStates[i] = GamePad.GetState((PlayerIndex)i);
            }
        }

        public bool IsNewButtonPress(Buttons button)
        {
            int player;
            return IsNewButtonPress(button, out player);
        }

        /// <summary>True when any pad pressed the button; player is that pad's index.</summary>
        public bool IsNewButtonPress(Buttons button, out int player)
        {
            for (player = 0; player < MaxInputs; player++)
            {
                if (CurrentGamePadStates[player].IsButtonDown(button) && LastGamePadStates[player].IsButtonUp(button))
                    return true;
            }
            return false;
        }

        bool IsNewStickPush(Vector2 direction)
        {
            for (int i = 0; i < MaxInputs; i++)
            {
                if (Vector2.Dot(CurrentGamePadStates[i].ThumbSticks.Left, direction) > 0.5f &&
                    Vector2.Dot(LastGamePadStates[i].ThumbSticks.Left, direction) <= 0.5f)
                    return true;
            }
            return false;
        }

        public bool MenuUp { get { return IsNewButtonPress(Buttons.DPadUp) || IsNewStickPush(Vector2.UnitY); } }
        public bool MenuDown { get { return IsNewButtonPress(Buttons.DPadDown) || IsNewStickPush(-Vector2.UnitY); } }
        public bool MenuLeft { get { return IsNewButtonPress(Buttons.DPadLeft) || IsNewStickPush(-Vector2.UnitX); } }
        public bool MenuRight { get { return IsNewButtonPress(Buttons.DPadRight) || IsNewStickPush(Vector2.UnitX); } }

        public bool MenuSelect
        {
            get
            {
                int player;
                return IsMenuSelect(out player);
            }
        }

        /// <summary>A or Start; player is the index of the pad that pressed it.</summary>
        public bool IsMenuSelect(out int player)
        {
            return IsNewButtonPress(Buttons.A, out player) || IsNewButtonPress(Buttons.Start, out player);
        }

        public bool MenuCancel { get { return IsNewButtonPress(Buttons.B) || IsNewButtonPress(Buttons.Back); } }
        public bool PauseGame { get { return IsNewButtonPress(Buttons.Start) || IsNewButtonPress(Buttons.Back); } }
    }
}
