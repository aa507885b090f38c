namespace Facebook.Unity
{
    /// <summary>
    /// The result from a group create call.
    /// </summary>
    public interface IGroupCreateResult : IResult
    {
        /// <summary>
        /// Gets the group ID.
        /// </summary>
        /// <value>The group ID.</value>
        string GroupId
        {
            // Only a getter is declared, so callers cannot set the group ID.
            get;
        }
    }
}
