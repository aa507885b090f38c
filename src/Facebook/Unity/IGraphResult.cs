namespace Facebook.Unity
{
    using System.Collections.Generic;

    /// <summary>
    /// The result model for graph api.
    /// </summary>
    public interface IGraphResult : IResult
    {
        /// <summary>
        /// Gets the results.
        /// </summary>
        /// <value>The results.</value>
        IList<object> ResultList
        {
            // Entries are typed object, so callers cast each one to the shape they expect.
            get;
        }

        /// <summary>
        /// Gets the texture if there was one.
        /// </summary>
        /// <value>The texture.</value>
        UnityEngine.Texture2D Texture
        {
            get;
        }
    }
}
