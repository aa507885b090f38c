namespace Facebook.Unity.Mobile
{
    using System;
    using Facebook.Unity;

    /// <summary>
    /// Interface for mobile version of Facebook.
    /// </summary>
    internal interface IMobileFacebook : IFacebook
    {
        /// <summary>
        /// Gets or sets the ShareDialogMode to be used the next
        /// time the Share Dialog is shown.
        /// </summary>
        /// <value>The share dialog mode.</value>
        ShareDialogMode ShareDialogMode
        {
            // Unlike the result interfaces, this member has both accessors, so callers can change
            // the mode before the next share dialog is shown.
            get;
            set;
        }

        /// <summary>
        /// Sends invite for the friends to the app.
        /// </summary>
        /// <param name="appLinkUrl">Public URL of the App.</param>
        /// <param name="previewImageUrl">Public URL of a preview image.</param>
        /// <param name="callback">Callback to response to the dialog.</param>
        void AppInvite(
            Uri appLinkUrl,
            Uri previewImageUrl,
            FacebookDelegate<IAppInviteResult> callback);

        /// <summary>
        /// Fetchs the deferred App Link to this app.
        /// </summary>
        /// <param name="callback">Callback fired when load is complete.</param>
        void FetchDeferredAppLink(FacebookDelegate<IAppLinkResult> callback);
    }
}
