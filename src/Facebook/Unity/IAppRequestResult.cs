namespace Facebook.Unity
{
    using System.Collections.Generic;

    /// <summary>
    /// The result of an app request dialog.
    /// </summary>
    public interface IAppRequestResult : IResult
    {
        /// <summary>
        /// Gets the Request ID
        /// </summary>
        /// <value>The Request ID</value>
        string RequestID
        {
            get;
        }

        /// <summary>
        /// Gets the recipients.
        /// </summary>
        /// <value>The recipients.</value>
        IEnumerable<string> To
        {
             // Recipients come as IEnumerable; copy them to a list before counting or indexing.
             get;
        }
    }
}
