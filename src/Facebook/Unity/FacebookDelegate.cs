namespace Facebook.Unity
{
    /// <summary>
    /// Result callback interface for Facebook results.
    /// </summary>
    /// <typeparam name="T">Type of result this delegate will give you.</typeparam>
    public delegate void FacebookDelegate<T>(T result) where T : IResult;
}
