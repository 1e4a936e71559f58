// Stand-in for Unity's Social API and the Google Play Games platform: signing in gives this machine's user.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
    }

    public interface ILocalUser
    {
        bool authenticated { get; }
        string userName { get; }
        Texture2D image { get; }
        void Authenticate(Action<bool> callback);
    }
}

namespace UnityEngine
{
    public static class Social
    {
        public static ISocialPlatform Active { get; set; } = new LocalPlatform();
        public static ILocalUser localUser => Active.localUser;

        /// <summary>The default platform: its user can never sign in.</summary>
        class LocalPlatform : ISocialPlatform, ILocalUser
        {
            public ILocalUser localUser => this;
            public bool authenticated => false;
            public string userName => "";
            public Texture2D image => null;
            public void Authenticate(Action<bool> callback) => callback?.Invoke(false);
        }
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();
        readonly User user = new User();
        public ILocalUser localUser => user;

        public static PlayGamesPlatform Activate() => (PlayGamesPlatform)(UnityEngine.Social.Active = Instance);

        public void SignOut()
        {
            user.authenticated = false;
            user.userName = "";
            user.image = null;
        }

        class User : ILocalUser
        {
            public bool authenticated { get; set; }
            public string userName { get; set; } = "";
            public UnityEngine.Texture2D image { get; set; }

            /// <summary>Signs in this machine's user at once (a blank 128×128 image).</summary>
            public void Authenticate(Action<bool> callback)
            {
                if (!authenticated)
                {
                    // Sign-in always succeeds at once with the machine's account name and a blank
                    // picture, where Google Play Games asks its servers and can fail.
                    authenticated = true;
                    userName = Environment.UserName;
                    image = new UnityEngine.Texture2D(128, 128) { name = "google picture" };
                }
                callback?.Invoke(true);
            }
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    /// <summary>Only here so the scripts' using directive resolves.</summary>
    public enum DataSource { ReadCacheOrNetwork, ReadNetworkOnly }
}
