/*
 * Defines four wall style values: None, One, Two and Three.
 */
namespace Aria {
    public enum WallStyle {
        None,
        One,
        Two,
        Three,
    }
}
