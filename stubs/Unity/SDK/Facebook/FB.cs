// Stand-in for Facebook.Unity.FB (Facebook SDK for Unity): signs in a local account, no network.
// The account comes from the environment variables FB_USER_ID and FB_USER_NAME (defaults "10001", "Local Player"),
// or from the static fields localUserId/localUserName that the host and tests may set; FB_LOGIN=cancel (or
// localLoginCancels) makes every login answer Cancelled. Graph calls answer from that account and from localFriends
// (id -> name, empty by default); dialogs (FeedShare, AppRequest) complete at once. Callbacks run synchronously.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Facebook.Unity
{
    public static class FB
    {
        public static string localUserId = Setting("FB_USER_ID", "10001");
        public static string localUserName = Setting("FB_USER_NAME", "Local Player");
        public static bool localLoginCancels = Environment.GetEnvironmentVariable("FB_LOGIN") == "cancel";
        public static readonly Dictionary<string, string> localFriends = new Dictionary<string, string>();

        static int s_NextId = 1;

        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }

        static string Setting(string name, string fallback)
        {
            string value = Environment.GetEnvironmentVariable(name);
            return string.IsNullOrEmpty(value) ? fallback : value;
        }

        /// <summary>
        /// onHideUnity is never called here; the SDK calls it when its own interface covers the
        /// game.
        /// </summary>
        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null)
        {
            IsInitialized = true;
            if (onInitComplete != null) onInitComplete();
        }

        /// <summary>
        /// Does nothing here; the SDK logs an app activation event.
        /// </summary>
        public static void ActivateApp() { }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            LogIn(permissions, callback);
        }

        public static void LogInWithPublishPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            LogIn(permissions, callback);
        }

        static void LogIn(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            LocalResult result;
            if (localLoginCancels)
            {
                result = LocalResult.Of(new Dictionary<string, object> { { "cancelled", true } });
                result.Cancelled = true;
            }
            else
            {
                var granted = new List<string>();
                AccessToken old = AccessToken.CurrentAccessToken;
                if (old != null && old.UserId == localUserId) granted.AddRange(old.Permissions);
                if (permissions != null) granted.AddRange(permissions);
                granted = granted.Distinct().ToList();
                var token = new AccessToken("local-fb-token-" + localUserId, localUserId, granted);
                AccessToken.CurrentAccessToken = token;
                result = LocalResult.Of(new Dictionary<string, object>
                {
                    { "access_token", token.TokenString },
                    { "user_id", token.UserId },
                    { "permissions", string.Join(",", granted) }
                });
                result.AccessToken = token;
            }
            if (callback != null) callback(result);
        }

        public static void LogOut()
        {
            AccessToken.CurrentAccessToken = null;
        }

        /// <summary>
        /// method and formData are ignored, so every call is answered as a read; the SDK sends both
        /// with the Graph request.
        /// </summary>
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
        {
            LocalResult result = Graph(query ?? "");
            if (callback != null) callback(result);
        }

        static LocalResult Graph(string query)
        {
            if (!IsLoggedIn) return LocalResult.Failed("An active access token must be used to query information about the current user.");
            string path = query.TrimStart('/');
            string[] fields = null;
            int q = path.IndexOf('?');
            if (q >= 0)
            {
                foreach (string pair in path.Substring(q + 1).Split('&'))
                    if (pair.StartsWith("fields=")) fields = pair.Substring(7).Split(',').Select(FieldName).ToArray();
                path = path.Substring(0, q);
            }
            string[] parts = path.TrimEnd('/').Split('/');
            string id = parts[0] == "me" ? localUserId : parts[0];
            if (id != localUserId && !localFriends.ContainsKey(id)) return LocalResult.Failed("Unsupported get request: " + query);
            if (parts.Length == 1) return LocalResult.Of(User(id, fields));
            if (parts.Length == 2 && parts[1] == "picture")
            {
                LocalResult picture = LocalResult.Of(new Dictionary<string, object>());
                // A blank 50x50 texture whatever picture size the query asks for, where the SDK
                // hands back the downloaded image.
                picture.Texture = new Texture2D(50, 50);
                return picture;
            }
            if (parts.Length == 2 && parts[1] == "friends" && id == localUserId)
            {
                var data = new List<object>();
                foreach (string friend in localFriends.Keys) data.Add(User(friend, fields));
                return LocalResult.Of(new Dictionary<string, object> { { "data", data } });
            }
            return LocalResult.Failed("Unsupported get request: " + query);
        }

        static string FieldName(string field)
        {
            int end = field.IndexOfAny(new[] { '.', '{', '(' });
            return (end < 0 ? field : field.Substring(0, end)).Trim();
        }

        static Dictionary<string, object> User(string id, string[] fields)
        {
            string name = id == localUserId ? localUserName : localFriends[id];
            int space = name.IndexOf(' ');
            var values = new Dictionary<string, object> { { "id", id } };
            foreach (string field in fields ?? new[] { "name" })
            {
                switch (field)
                {
                    case "name": values["name"] = name; break;
                    case "first_name": values["first_name"] = space < 0 ? name : name.Substring(0, space); break;
                    case "last_name": values["last_name"] = space < 0 ? "" : name.Substring(space + 1); break;
                    case "picture":
                        values["picture"] = new Dictionary<string, object>
                        {
                            { "data", new Dictionary<string, object> { { "url", "" }, { "is_silhouette", true }, { "width", 50 }, { "height", 50 } } }
                        };
                        break;
                }
            }
            return values;
        }

        /// <summary>
        /// No dialog opens and the link fields are ignored; the SDK shows a share dialog that the
        /// player can cancel.
        /// </summary>
        public static void FeedShare(string toId = "", Uri link = null, string linkName = "", string linkCaption = "", string linkDescription = "",
            Uri picture = null, string mediaSource = "", FacebookDelegate<IShareResult> callback = null)
        {
            string postId = localUserId + "_" + s_NextId++;
            LocalResult result = LocalResult.Of(new Dictionary<string, object> { { "post_id", postId } });
            result.PostId = postId;
            if (callback != null) callback(result);
        }

        // The SDK names the recipients parameter `to`; FacebookManager.InviteFriends passes it as `recipients:`.
        public static void AppRequest(string message, IEnumerable<string> recipients = null, IEnumerable<object> filters = null,
            IEnumerable<string> excludeIds = null, int? maxRecipients = null, string data = "", string title = "",
            FacebookDelegate<IAppRequestResult> callback = null)
        {
            // filters, excludeIds, maxRecipients, data and title are ignored and no dialog opens,
            // where the SDK shows a request dialog built from them.
            string requestId = (s_NextId++).ToString();
            List<string> to = recipients == null ? new List<string>() : recipients.ToList();
            LocalResult result = LocalResult.Of(new Dictionary<string, object> { { "request", requestId }, { "to", string.Join(",", to) } });
            result.RequestID = requestId;
            result.To = to;
            if (callback != null) callback(result);
        }

        /// <summary>
        /// Events are dropped here; the SDK sends them to Facebook's app analytics.
        /// </summary>
        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null) { }
    }
}
