namespace Facebook.Unity
{
    /// <summary>
    /// Internal result model that specifies a call id.
    /// </summary>
    internal interface IInternalResult : IResult
    {
        /// <summary>
        /// Gets the call id.
        /// </summary>
        /// <value>The call id.</value>
        string CallbackId
        {
            // Declared internal, so it is hidden from callers outside this assembly.
            get;
        }
    }
}
