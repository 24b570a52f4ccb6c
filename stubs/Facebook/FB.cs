// Stand-in for the Facebook SDK for Unity (sign-in and the friends graph; a sign-in service is not
// rebuilt). Login logs in as the data file's own user; FB.API answers from that file of users and
// friendships, with RawResult holding JSON as the real answers do.
// Setting: FB_DATA_FILE, the JSON file (default: fb_users.json beside the program, from stubs/Facebook/).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LitJson;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod { GET, POST, DELETE }

    public interface IResult
    {
        string Error { get; }
        string RawResult { get; }
    }
    public interface ILoginResult : IResult { AccessToken AccessToken { get; } }
    public interface IGraphResult : IResult { Texture2D Texture { get; } }
    public interface IAppInviteResult : IResult { }

    internal class Result : ILoginResult, IGraphResult, IAppInviteResult
    {
        public string Error { get; set; }
        public string RawResult { get; set; }
        public AccessToken AccessToken { get; set; }
        public Texture2D Texture { get; set; }
        public override string ToString() { return Error ?? RawResult; }
    }

    public class AccessToken
    {
        /// <summary>
        /// Only the user id is kept; the SDK's token also carries the token string, its expiry and
        /// the granted permissions.
        /// </summary>
        public string UserId { get; private set; }
        public static AccessToken CurrentAccessToken { get; private set; }
        internal static void Set(string userId) { CurrentAccessToken = userId == null ? null : new AccessToken { UserId = userId }; }
    }

    public static class FB
    {
        private static readonly List<string> granted = new List<string>();

        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }

        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
        {
            IsInitialized = true;
            if (onInitComplete != null) onInitComplete();
        }

        public static void ActivateApp() { }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            // No login dialog shows: the call always succeeds as the data file's "me" user and
            // grants every permission asked for, where the SDK lets the user cancel or decline
            // some of them.
            string me = (string)Data()["me"];
            granted.Clear();
            if (permissions != null) granted.AddRange(permissions);
            AccessToken.Set(me);
            Debug.Log("[facebook] logged in as " + NameOf(me));
            if (callback != null) callback(new Result { RawResult = JsonMapper.ToJson(new Dictionary<string, object> { { "user_id", me } }), AccessToken = AccessToken.CurrentAccessToken });
        }

        public static void LogOut()
        {
            AccessToken.Set(null);
            granted.Clear();
        }

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
        {
            // The HTTP method and formData are ignored, so a POST or DELETE is answered as a read
            // from the data file, unlike the Graph API, which acts on them.
            Result result = Graph(query);
            if (callback != null) callback(result);
        }

        public static class Mobile
        {
            public static void AppInvite(Uri appLinkUrl, Uri previewImageUrl = null, FacebookDelegate<IAppInviteResult> callback = null)
            {
                Debug.Log("[facebook] app invite sent: " + appLinkUrl + " (preview " + previewImageUrl + ")");
                if (callback != null) callback(new Result { RawResult = "{\"didComplete\":true}" });
            }
        }

        private static JsonData Data()
        {
            string file = Environment.GetEnvironmentVariable("FB_DATA_FILE");
            if (string.IsNullOrEmpty(file)) file = Path.Combine(AppContext.BaseDirectory, "fb_users.json");
            return JsonMapper.ToObject(File.ReadAllText(file));
        }

        private static string NameOf(string id)
        {
            JsonData users = Data()["users"];
            for (int i = 0; i < users.Count; i++)
                if ((string)users[i]["id"] == id) return (string)users[i]["name"];
            return null;
        }

        private static Result Graph(string query)
        {
            if (!IsLoggedIn) return Failure("An active access token must be used to query information about the current user.");
            string[] path = query.Trim('/').Split('/');
            string id = path[0] == "me" ? AccessToken.CurrentAccessToken.UserId : path[0];
            string name = NameOf(id);
            if (name == null) return Failure("Unsupported get request. Object with ID '" + id + "' does not exist.");
            string edge = path.Length > 1 ? path[1] : string.Empty;

            // A picture request gives a blank 50x50 texture and an empty RawResult, not the user's
            // profile picture.
            if (edge == "picture") return new Result { RawResult = string.Empty, Texture = new Texture2D(50, 50) };
            if (edge == "permissions")
            {
                var data = granted.Select(p => new Dictionary<string, string> { { "permission", p }, { "status", "granted" } }).ToList();
                return Ok(new Dictionary<string, object> { { "data", data } });
            }
            if (edge == "friends")
            {
                JsonData pairs = Data()["friendships"];
                var friends = new List<Dictionary<string, string>>();
                for (int i = 0; i < pairs.Count; i++)
                {
                    string a = (string)pairs[i][0], b = (string)pairs[i][1];
                    string other = a == id ? b : b == id ? a : null;
                    if (other != null && NameOf(other) != null)
                        friends.Add(new Dictionary<string, string> { { "name", NameOf(other) }, { "id", other } });
                }
                return Ok(new Dictionary<string, object> { { "data", friends } });
            }
            return Ok(new Dictionary<string, object> { { "name", name }, { "id", id } });
        }

        private static Result Ok(object body) { return new Result { RawResult = JsonMapper.ToJson(body) }; }
        private static Result Failure(string message)
        {
            return new Result { Error = message, RawResult = JsonMapper.ToJson(new Dictionary<string, object> { { "error", new Dictionary<string, string> { { "message", message } } } }) };
        }
    }
}
