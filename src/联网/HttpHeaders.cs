/*
 * Standard HTTP request header names, used as lookup keys by HttpRequest.
 */
namespace 联网
{
    /// <summary>
    /// http请求头名
    /// </summary>
    public class HttpHeaders
    {
        public const string AUTHORIZATION = "Authorization";
        public const string USER_AGENT = "User-Agent";
        public const string CONTENT_TYPE = "Content-Type";
    }
}
