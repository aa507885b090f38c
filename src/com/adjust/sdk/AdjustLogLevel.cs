namespace com.adjust.sdk {
    /// <summary>
    /// Describes levels of information coming out of Adjust.
    /// </summary>
    public enum AdjustLogLevel
    {
        /// <summary>
        /// Starts at 1, so the default enum value 0 matches no named level.
        /// </summary>
        Verbose = 1,
        Debug,
        Info,
        Warn,
        Error,
        Assert
    }
}
