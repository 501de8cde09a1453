// Stand-in for the Facebook SDK for Unity: the result types and delegates of its calls.
using System.Collections.Generic;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod
    {
        GET,
        POST,
        DELETE
    }

    public interface IResult
    {
        string Error { get; }
        IDictionary<string, object> ResultDictionary { get; }
        string RawResult { get; }
        bool Cancelled { get; }
    }

    /// <summary>
    /// ILoginResult declares nothing here, while the SDK's ILoginResult also gives the AccessToken
    /// of the login.
    /// </summary>
    public interface ILoginResult : IResult
    {
    }

    public interface IGraphResult : IResult
    {
    }

    public interface IShareResult : IResult
    {
    }

    internal class FacebookResult : ILoginResult, IGraphResult, IShareResult
    {
        public string Error { get; set; }
        public IDictionary<string, object> ResultDictionary { get; set; }
        public string RawResult { get; set; }
        public bool Cancelled { get; set; }

        public override string ToString()
        {
            return "{Error=" + Error + ", Cancelled=" + Cancelled + ", RawResult=" + RawResult + "}";
        }
    }
}
