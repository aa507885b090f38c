namespace Facebook.Unity
{
    using System.Collections.Generic;

    /// <summary>
    /// The result model for app link callback.
    /// </summary>
    public interface IAppLinkResult : IResult
    {
        /// <summary>
        /// Gets the URL.
        /// </summary>
        /// <value>The URL.</value>
        string Url
        {
            get;
        }

        /// <summary>
        /// Gets the target URL.
        /// </summary>
        /// <value>The target URL.</value>
        string TargetUrl
        {
            get;
        }

        /// <summary>
        /// Gets the ref.
        /// </summary>
        /// <value>The ref.</value>
        string Ref
        {
            // Only getters are declared, so an app link result is read, never filled, through this
            // interface.
            get;
        }

        /// <summary>
        /// Gets the extras.
        /// </summary>
        /// <value>The extras.</value>
        IDictionary<string, object> Extras
        {
            // Extras values are typed object, so callers cast each one themselves.
            get;
        }
    }
}
