namespace Facebook.Unity
{
    using System.Collections.Generic;

    /// <summary>
    /// The result object for all API calls.
    /// </summary>
    public interface IResult
    {
        /// <summary>
        /// Gets the error on the result if any.
        /// </summary>
        /// <value>The error.</value>
        string Error
        {
            // Error, Cancelled and the result data are separate members, so callers check each
            // one.
            get;
        }

        /// <summary>
        /// Gets the results dictionary.
        /// </summary>
        /// <value>The results dictionary.</value>
        IDictionary<string, object> ResultDictionary
        {
            get;
        }

        /// <summary>
        /// Gets the raw json result.
        /// </summary>
        /// <value>The raw json result.</value>
        string RawResult
        {
            // RawResult keeps the JSON text alongside ResultDictionary.
            get;
        }

        /// <summary>
        /// Gets a values indicating whether this <see cref="Facebook.Unity.IResult"/> was cancelled.
        /// </summary>
        /// <value><c>true</c> if cancelled; otherwise, <c>false</c>.</value>
        bool Cancelled
        {
            get;
        }
    }
}
