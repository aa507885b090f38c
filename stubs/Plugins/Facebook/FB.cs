// Stand-in for Facebook's Unity SDK: FB and the types that src/Facebook names but lacks.
using System;
using System.Collections.Generic;

namespace Facebook.Unity
{
	public interface IFacebook { }

	public interface IFacebookCallbackHandler { }

	public interface IAppInviteResult : IResult { }

	public class AccessToken
	{
		public string TokenString { get; private set; }
	}

	class ShareResult : IShareResult
	{
		public string PostId { get; internal set; }
		public string Error { get { return null; } }
		public IDictionary<string, object> ResultDictionary { get { return new Dictionary<string, object> { { "postId", PostId } }; } }
		public string RawResult { get { return "{\"postId\":\"" + PostId + "\"}"; } }
		public bool Cancelled { get { return false; } }
	}

	public static class FB
	{
		static int shares;
		public static bool IsInitialized { get; private set; }

		/// <summary>
		/// Calls back at once; the hide callback and auth response go unused.
		/// </summary>
		public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
		{
			IsInitialized = true;
			if (onInitComplete != null) onInitComplete();
		}

		public static void ActivateApp() { }

		/// <summary>
		/// No dialog: the callback runs at once, never cancelled.
		/// </summary>
		public static void ShareLink(Uri contentURL = null, string contentTitle = "", string contentDescription = "", Uri photoURL = null, FacebookDelegate<IShareResult> callback = null)
		{
			shares++;
			UnityEngine.Debug.Log("Facebook share: " + contentURL + " " + contentTitle);
			if (callback != null) callback(new ShareResult { PostId = "post-" + shares + "-" + contentURL.GetHashCode().ToString("x") });
		}
	}
}
