namespace HmsModule
{
    /// <summary>
    /// Grid Types Identifiers
    /// </summary>
    public static class GridTypes
    {
        /// <summary>
        /// These are plain int constants rather than an enum, so callers compare raw numbers.
        /// </summary>
        public const int HARDWARE = 0;

        public const int SOFTWARE = 1;

        public const int DISPLAY = 2;
    }
}
