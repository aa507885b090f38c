namespace Facebook.Unity
{
    /// <summary>
    /// Type of action for OG sharing.
    /// </summary>
    public enum OGActionType
    {
        /// <summary>
        /// Action represents a send.
        /// </summary>
        SEND,

        /// <summary>
        /// Action represents asking for an item or something to be done.
        /// </summary>
        ASKFOR,

        /// <summary>
        /// Action represents a turn.
        /// </summary>
        TURN,
    }
}
