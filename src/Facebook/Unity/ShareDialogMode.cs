namespace Facebook.Unity
{
    /// <summary>
    /// Share dialog modes.
    /// </summary>
    public enum ShareDialogMode
    {
        /// <summary>
        /// Automatically chooses the one of the other modes.
        /// </summary>
        AUTOMATIC,

        /// <summary>
        /// Attempts to shares using the native dialog.
        /// </summary>
        NATIVE,

        /// <summary>
        /// Attempts to share using the web dialog.
        /// </summary>
        WEB,

        /// <summary>
        /// Attempts to share using the native feed dialog.
        /// </summary>
        FEED,
    }
}
