/*
 * Declares static calls on a Java class, in two forms: one that returns a typed value and one that
 * takes arguments and returns nothing.
 */
namespace Facebook.Unity.Mobile.Android
{
    internal interface IAndroidJavaClass
    {
        T CallStatic<T>(string methodName);

        void CallStatic(string methodName, params object[] args);
    }
}
