namespace Facebook.Unity
{
    /// <summary>
    /// ILogin result.
    /// </summary>
    public interface ILoginResult : IResult
    {
        /// <summary>
        /// Gets the Access Token.
        /// </summary>
        /// <value>The Access Token.</value>
        AccessToken AccessToken
        {
            // Only a getter is declared, so the token is read from the login result.
            get;
        }
    }
}
