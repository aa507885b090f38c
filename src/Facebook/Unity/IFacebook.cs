namespace Facebook.Unity
{
    using System;

    /// <summary>
    /// Enum for all possible HTTP methods.
    /// </summary>
    public enum HttpMethod
    {
        /// <summary>
        /// HTTP GET method.
        /// </summary>
        GET,

        /// <summary>
        /// HTTP POST method.
        /// </summary>
        POST,

        /// <summary>
        /// HTTP Delete method.
        /// </summary>
        DELETE,
    };

    /// <summary>
    /// Callback delegate for SDK
    /// </summary>
    public delegate void InitDelegate();

    /// <summary>
    /// Callback delegate to tell you the UI state of the app.
    /// </summary>
    public delegate void HideUnityDelegate(bool isUnityShown);
}
