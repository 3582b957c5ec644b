/*
 * Defines four ordered density levels, None, Low, Medium and High.
 */
namespace Aria {
    public enum AsteroidDensity {
        None,
        Low,
        Medium,
        High,
    }
}
