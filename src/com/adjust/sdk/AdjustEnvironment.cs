namespace com.adjust.sdk {
    /// <summary>
    /// Describes the environment in which the app is currently running.
    /// </summary>
    public enum AdjustEnvironment
    {
        /// <summary>
        /// Sandbox has value 0, so an unset field defaults to Sandbox.
        /// </summary>
        Sandbox,
        Production
    }
}
