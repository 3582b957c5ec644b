namespace Aria
{
    /// <summary>
    /// Game mode numbers as WorldRules.GameMode holds them: 0 Verse (trial play, no high
    /// scores), 1 Standard, 2 King of the ring, 3 Team (free play, no high scores). Ints, not an
    /// enum, because GameMode is compared with an int.
    /// </summary>
    static class GameMode
    {
        public const int Verse = 0;
        public const int Team = 3;
    }
}
