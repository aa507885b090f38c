namespace Facebook.Unity
{
    /// <summary>
    /// The result model for a feed share result.
    /// </summary>
    public interface IShareResult : IResult
    {
        /// <summary>
        /// Gets the post identifier.
        /// </summary>
        /// <value>The post identifier.</value>
        string PostId
        {
            // Read-only: a share result exposes the post ID but cannot change it.
            get;
        }
    }
}
