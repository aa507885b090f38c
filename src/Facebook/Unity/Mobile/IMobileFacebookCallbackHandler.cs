namespace Facebook.Unity.Mobile
{
    /// <summary>
    /// Interface for fb callback.
    /// </summary>
    internal interface IMobileFacebookCallbackHandler : IFacebookCallbackHandler
    {
        /// <summary>
        /// Each callback takes one string argument, and the implementation reads its content.
        /// </summary>
        void OnAppInviteComplete(string message);

        void OnFetchDeferredAppLinkComplete(string message);
    }
}
