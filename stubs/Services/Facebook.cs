// Stand-in for the Facebook SDK: this machine's user logs in at once and stays logged in across
// starts (a key in the prefs file) until LogOut; the Graph API knows their name and a blank picture.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    /// <summary>
    /// Login, sharing and invites succeed at once here, with no dialog and the permissions ignored,
    /// where the real SDK shows the user a dialog and answers later; Init also calls back at once.
    /// </summary>
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod { GET }

    public interface IResult
    {
        string Error { get; }
        IDictionary<string, object> ResultDictionary { get; }
        string RawResult { get; }
        bool Cancelled { get; }
    }
    public interface IGraphResult : IResult { Texture2D Texture { get; } }
    public interface ILoginResult : IResult { }
    public interface IShareResult : IResult { string PostId { get; } }
    public interface IAppInviteResult : IResult { }

    class Result : IGraphResult, ILoginResult, IShareResult, IAppInviteResult
    {
        public string Error { get; set; }
        public IDictionary<string, object> ResultDictionary { get; set; } = new Dictionary<string, object>();
        public string RawResult { get; set; } = "{}";
        public bool Cancelled { get; set; }
        public Texture2D Texture { get; set; }
        public string PostId { get; set; }
    }

    public static class FB
    {
        public static bool IsInitialized { get; private set; }
        /// <summary>Kept in the prefs file: a login holds across starts until LogOut.</summary>
        public static bool IsLoggedIn => PlayerPrefs.GetInt(Kept) == 1;
        const string Kept = "FacebookSdkLoggedIn";

        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null)
        {
            IsInitialized = true;
            onInitComplete?.Invoke();
        }

        public static void LogOut() => PlayerPrefs.SetInt(Kept, 0);

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            PlayerPrefs.SetInt(Kept, 1);
            callback?.Invoke(new Result());
        }

        /// <summary>Answers "/me?fields=first_name" and "/me/picture..."; anything else is an error.</summary>
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback)
        {
            // The HTTP method is ignored here, and any query other than the two shown gives an
            // error, unlike the real Graph API.
            var r = new Result();
            if (!IsLoggedIn) r.Error = "Not logged in";
            else if (query == "/me?fields=first_name")
            {
                r.ResultDictionary["first_name"] = Environment.UserName;
                r.RawResult = "{\"first_name\":\"" + Environment.UserName + "\"}";
            }
            else if (query.StartsWith("/me/picture")) r.Texture = new Texture2D(128, 128) { name = "facebook picture" };
            else r.Error = "Unsupported query: " + query;
            callback?.Invoke(r);
        }

        /// <summary>Succeeds at once, without a post id.</summary>
        public static void ShareLink(Uri contentURL = null, string contentTitle = "", string contentDescription = "",
            Uri photoURL = null, FacebookDelegate<IShareResult> callback = null) => callback?.Invoke(new Result());

        public static class Mobile
        {
            public static void AppInvite(Uri appLinkUrl, Uri previewImageUrl = null, FacebookDelegate<IAppInviteResult> callback = null) =>
                callback?.Invoke(new Result { RawResult = "{\"didComplete\":true}" });
        }
    }
}
