// Stand-in for the Facebook SDK's result types (Facebook.Unity): the results the local sign-in stand-in hands to callbacks.
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void HideUnityDelegate(bool isUnityShown);

    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod
    {
        GET
    }

    public interface IResult
    {
        string Error { get; }
        IDictionary<string, object> ResultDictionary { get; }
        string RawResult { get; }
        bool Cancelled { get; }
    }

    /// <summary>
    /// ILoginResult declares no members here, unlike the Facebook SDK, where it exposes the login's
    /// AccessToken; in this stub only LocalResult carries one, as its own property.
    /// </summary>
    public interface ILoginResult : IResult
    {
    }

    public interface IGraphResult : IResult
    {
        Texture2D Texture { get; }
    }

    public interface IAppRequestResult : IResult
    {
    }

    public interface IShareResult : IResult
    {
    }

    public interface IAppInviteResult : IResult
    {
    }

    internal class LocalResult : ILoginResult, IGraphResult, IAppRequestResult, IShareResult, IAppInviteResult
    {
        public string Error { get; set; }
        public IDictionary<string, object> ResultDictionary { get; set; }
        public string RawResult { get; set; }
        public bool Cancelled { get; set; }
        public AccessToken AccessToken { get; set; }
        public Texture2D Texture { get; set; }
        public string RequestID { get; set; }
        public IEnumerable<string> To { get; set; }
        public string PostId { get; set; }

        public static LocalResult Of(Dictionary<string, object> values)
        {
            return new LocalResult { ResultDictionary = values, RawResult = JsonSerializer.Serialize(values) };
        }

        public static LocalResult Failed(string error)
        {
            var values = new Dictionary<string, object> { { "error", new Dictionary<string, object> { { "message", error } } } };
            LocalResult result = Of(values);
            result.Error = error;
            return result;
        }
    }
}
