/*
 * Lists four screen states: TransitionOn, Active, TransitionOff and Hidden.
 */
namespace Aria {
    public enum ScreenState {
        TransitionOn,
        Active,
        TransitionOff,
        Hidden,
    }
}
